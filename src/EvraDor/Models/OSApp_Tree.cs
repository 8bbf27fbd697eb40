/*
 * Three-level tree of bindable nodes: a level-1 node owns a list of level-2 nodes, each of which
 * owns a list of level-3 leaf nodes. Every setter returns early when the value is unchanged;
 * otherwise it stores the value and passes the property's name to OnPropertyChanged from VM_base,
 * so bound views refresh only on real changes. Strings compare ordinally, so a change in letter
 * case alone still counts, while the child lists compare by reference.
 */
using PRITENIX;
using System;
using System.Collections.Generic;

namespace EvraDor.Models
{
    /// <summary>
    /// Top level of the tree; nothing here ties level, order or stringorder to the node's actual
    /// place, so these hold whatever the filler assigns.
    /// </summary>
    public class OSApp_TreeL1: VM_base
    {
        /// <summary>
        /// Starts as an empty list, so L2_Nodes is not null unless a caller assigns null.
        /// </summary>
        private List<OSApp_TreeL2> l2_Nodes = new List<OSApp_TreeL2>();
        public List<OSApp_TreeL2> L2_Nodes
        {
            get { return l2_Nodes; }
            set
            {
                // Assigning the same list instance raises nothing. Adding or removing items
                // through the getter raises no notification either, since List<T> reports no
                // changes.
                if (object.Equals(l2_Nodes, value))
                {
                    return;
                }

                l2_Nodes = value;

                // The string must match the property name exactly for bindings to pick up the
                // change.
                OnPropertyChanged("L2_Nodes");
            }
        }
        private String name;
        public String Name
        {
            get { return name; }
            set
            {
                // Ordinal comparison: changing "abc" to "ABC" counts as a change and notifies.
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;

                OnPropertyChanged("Name");
            }
        }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                // Integer setters compare with ==, so assigning the current value raises nothing.
                if (this._id == value)
                {
                    return;
                }

                _id = value;

                // Notification names are lower-case here to match the lower-case property names
                // id, level and order.
                OnPropertyChanged("id");
            }
        }
        private int leveL;
        public int level
        {
            get { return leveL; }
            set
            {
                if (this.leveL == value)
                {
                    return;
                }

                leveL = value;

                OnPropertyChanged("level");
            }
        }
        private int _order;
        public int order
        {
            get { return _order; }
            set
            {
                if (this._order == value)
                {
                    return;
                }

                _order = value;

                OnPropertyChanged("order");
            }
        }
        private string _stringorder;
        public string stringorder
        {
            get { return _stringorder; }
            set
            {
                // stringorder is stored separately from order; neither is derived from the other
                // in this code.
                if (string.Equals(_stringorder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _stringorder = value;

                OnPropertyChanged("stringorder");
            }
        }
    }
    /// <summary>
    /// Middle tree level, with the same unchanged-value checks as the top level and its own list of
    /// level-3 children.
    /// </summary>
    public class OSApp_TreeL2 : VM_base
    {
        /// <summary>
        /// Empty at start, like the top level's child list, and compared by reference in the
        /// setter.
        /// </summary>
        private List<OSApp_TreeL3> l3_Nodes = new List<OSApp_TreeL3>();
        public List<OSApp_TreeL3> L3_Nodes
        {
            get { return l3_Nodes; }
            set
            {
                if (object.Equals(l3_Nodes, value))
                {
                    return;
                }

                l3_Nodes = value;

                OnPropertyChanged("L3_Nodes");
            }
        }
        private String name;
        public String Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;

                OnPropertyChanged("Name");
            }
        }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                if (this._id == value)
                {
                    return;
                }

                _id = value;

                OnPropertyChanged("id");
            }
        }
        private int leveL;
        public int level
        {
            get { return leveL; }
            set
            {
                if (this.leveL == value)
                {
                    return;
                }

                leveL = value;

                OnPropertyChanged("level");
            }
        }
        private int _order;
        public int order
        {
            get { return _order; }
            set
            {
                if (this._order == value)
                {
                    return;
                }

                _order = value;

                OnPropertyChanged("order");
            }
        }
        private string _stringorder;
        public string stringorder
        {
            get { return _stringorder; }
            set
            {
                if (string.Equals(_stringorder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _stringorder = value;

                OnPropertyChanged("stringorder");
            }
        }
    }
    /// <summary>
    /// Leaf level: the same name, id, level and ordering properties as the other levels, but no
    /// child list.
    /// </summary>
    public class OSApp_TreeL3 : VM_base
    {

        private String name;
        public String Name
        {
            get { return name; }
            set
            {
                if (string.Equals(name, value, StringComparison.Ordinal))
                {
                    return;
                }

                name = value;

                OnPropertyChanged("Name");
            }
        }
        private int _id;
        public int id
        {
            get { return _id; }
            set
            {
                // As on the other levels, only an actual change of value reaches
                // OnPropertyChanged.
                if (this._id == value)
                {
                    return;
                }

                _id = value;

                OnPropertyChanged("id");
            }
        }
        private int leveL;
        public int level
        {
            get { return leveL; }
            set
            {
                if (this.leveL == value)
                {
                    return;
                }

                leveL = value;

                OnPropertyChanged("level");
            }
        }
        private int _order;
        public int order
        {
            get { return _order; }
            set
            {
                if (this._order == value)
                {
                    return;
                }

                _order = value;

                OnPropertyChanged("order");
            }
        }
        private string _stringorder;
        public string stringorder
        {
            get { return _stringorder; }
            set
            {
                if (string.Equals(_stringorder, value, StringComparison.Ordinal))
                {
                    return;
                }

                _stringorder = value;

                OnPropertyChanged("stringorder");
            }
        }
    }
}
