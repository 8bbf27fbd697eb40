/*
 * Gives data records a common base of identity, state flags, timestamps and generic int and string
 * slots. Each value sits in a private field whose setter returns early on an equal value and
 * otherwise raises PropertyChanged through VM_base with the property's name. ID carries the key
 * attribute and NEW and EDIT are marked not mapped, so a data-annotation-aware mapper stores every
 * property except those two. The static ExpressionHelpers name a property with a lambda and read
 * or write it; VM_base uses them to test and toggle a busy flag around asynchronous commands.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Security.Cryptography;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using System.Linq.Expressions;
using System.IO.Compression;
using System.Reflection;
using System.Windows.Input;
using System.Windows.Threading;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;


namespace PRITENIX
{
    public abstract class ANY_SERVER__base : VM_base
    {
        public ANY_SERVER__base() { }
        /// <summary>
        /// Sets ID to 0 and EDIT to false, which are already their defaults and so raise no
        /// notification; only NEW set to true raises one.
        /// </summary>
        public ANY_SERVER__base(bool __NEW)
        {
            ID = 0;
            EDIT = false;
            NEW = __NEW;
        }

        private int _ID;
        [Key]
        public int ID { get { return _ID; }
            set { if (_ID == value) return; _ID = value; OnPropertyChanged("ID"); }
        }


        private bool _NEW;
        [NotMapped]
        public bool NEW { get { return _NEW; } set { if (_NEW == value) return; _NEW = value; OnPropertyChanged("NEW"); } }

        private bool _EDIT;
        [NotMapped]
        public bool EDIT { get { return _EDIT; } set { if (_EDIT == value) return; _EDIT = value; OnPropertyChanged("EDIT"); } }


       

        private bool _DELETED;
        public bool DELETED { get { return _DELETED; } set { if (_DELETED == value) return; _DELETED = value; OnPropertyChanged("DELETED"); } }

        private DateTime _DT_Created;
        /// <summary>
        /// Unset dates stay at DateTime.MinValue, the struct default, and nothing in this class
        /// fills the three timestamps.
        /// </summary>
        public DateTime DT_Created { get { return _DT_Created; } set { if (_DT_Created == value) return; _DT_Created = value; OnPropertyChanged("DT_Created"); } }

        private DateTime _DT_Updated;
        public DateTime DT_Updated { get { return _DT_Updated; } set { if (_DT_Updated == value) return; _DT_Updated = value; OnPropertyChanged("DT_Updated"); } }

        private DateTime _DT_Deleted;
        public DateTime DT_Deleted { get { return _DT_Deleted; } set { if (_DT_Deleted == value) return; _DT_Deleted = value; OnPropertyChanged("DT_Deleted"); } }



        private int _INT01;
        public int INT01 { get { return _INT01; } set { if (_INT01 == value) return; _INT01 = value; OnPropertyChanged("INT01"); } }

        private int _INT02;
        public int INT02 { get { return _INT02; } set { if (_INT02 == value) return; _INT02 = value; OnPropertyChanged("INT02"); } }

        private int _INT03;
        public int INT03 { get { return _INT03; } set { if (_INT03 == value) return; _INT03 = value; OnPropertyChanged("INT03"); } }

        private string _STRING01;
        public string STRING01 { get { return _STRING01; } set { if (_STRING01 == value) return; _STRING01 = value; OnPropertyChanged("STRING01"); } }

        private string _STRING02;
        public string STRING02 { get { return _STRING02; } set { if (_STRING02 == value) return; _STRING02 = value; OnPropertyChanged("STRING02"); } }

        private string _STRING03;
        public string STRING03 { get { return _STRING03; } set { if (_STRING03 == value) return; _STRING03 = value; OnPropertyChanged("STRING03"); } }


        private void Save(object obj)
        {


        }

        public void Update()
        {
            Save(this);
        }
        public void Insert()
        {
            Save(this);
            // Raises a change notification for ID even when its value is unchanged, which the ID
            // setter alone would not do because it returns early on equal values.
            OnPropertyChanged("ID");
        }
    }


    #region ExpressionHelpers 
    // HELPER FUNCTION
    // Example of GetPropertyValue
    // var name = viewmodel.GetPropertyValue(vm => vm.LastName);

    // Setting property value
    // viewmodel.SetPropertyValue(m => m.LastName, "LastName current");
    public static class ExpressionHelpers
    {
        /// <summary>
        /// Compiles the expression tree on every call before invoking it, so each read pays the
        /// compile cost; RunCommandAsync reads its busy flag this way.
        /// </summary>
        public static T GetPropertyValue<T>(this Expression<Func<T>> lambda) =>
            lambda.Compile().Invoke();

        /// <summary>
        /// This will provide the value of the lamba property from the input object. 
        /// Example:
        /// <br></br>
        /// Add notify property changed
        /// OnPropertyChanged(ExpressionHelpers.GetPropertyValue(()=>LastName);
        /// </summary>
        public static T GetPropertyValue<In, T>(this Expression<Func<In, T>> lambda, In input) =>
            lambda.Compile().Invoke(input);

        /// <summary>
        /// Works only when the lambda body is a property access such as () =&gt; vm.IsBusy: the
        /// part before the dot is compiled and run on its own to get the target object, then the
        /// property's setter is called on it. A field or method call in the body leaves a cast
        /// result null and the call throws.
        /// </summary>
        public static void SetPropertyValue<T>(this Expression<Func<T>> lambda, T value)
        {
            MemberExpression memberExpression = lambda.Body as MemberExpression;
            PropertyInfo property = memberExpression.Member as PropertyInfo;

            object target = Expression.Lambda(memberExpression.Expression).Compile().DynamicInvoke();
            property.SetValue(target, value);
        }

        /// <summary>
        /// This will SetPropertyValue of paramater to specificed value
        /// </summary>
        /// <typeparam name="In">In object</typeparam>
        /// <typeparam name="T">Property Type</typeparam>
        /// <param name="lambda">Property expression</param>
        /// <param name="value">Value to be set</param>
        /// <param name="input">Input object</param>
        public static void SetPropertyValue<In, T>(this Expression<Func<In, T>> lambda, T value, In input)
        {
            MemberExpression memberExpression = lambda.Body as MemberExpression;
            PropertyInfo property = memberExpression.Member as PropertyInfo;

            // Only the outermost member of the body is used, and it is set directly on input, so
            // the lambda should be a one-level access such as m => m.LastName.
            property.SetValue(input, value);
        }
    }
    #endregion 

}
