using System;
using System.IO;

namespace OS_LandaTor_Dalteto.Synchronizator.Classes
{
    public class OS_DBConfig
    {


        /// <summary>
        /// bIndividual keeps its default of false in this constructor.
        /// </summary>
        public OS_DBConfig(string _filename) {
            this.DBFilesName = _filename;
            // The password defaults to an empty string, not null.
            this.DBPassword = "";
        }

        public OS_DBConfig(string _filename, bool _Individual)
        {
            this.DBFilesName = _filename;
            this.DBPassword = "";
            this.bIndividual = _Individual;
        }

        public OS_DBConfig(string _filename, string _password)
        {
            this.DBFilesName = _filename;
            this.DBPassword = _password;
        }
        public OS_DBConfig(string _filename, string _password, bool _Individual)
        {
            this.DBFilesName = _filename;
            this.DBPassword = _password;
            this.bIndividual = _Individual;
        }

        private bool bIndividual = false;

        /// <summary> 
        /// Name of sqlite file
        /// </summary> 
        string _DBFilesName;
        public string DBFilesName
        {
            get
            {
                // do privatni databaze se k nazvu pripoji extid id uzivatele.
                // to proto, aby se spravne nahraly vsechny objednavky co byly jeste nahrany a ne pouze cast.
                if (this.bIndividual)
                {
                    // Evaluated on every read, so the file name follows whichever user is
                    // currently selected. With EXTID "42" and "orders.db" this gives
                    // "42-orders.db". With no selected user, null concatenates as empty and gives
                    // "-orders.db".
                    return EvraDor.DI.DI.VM_APP.SelectedUser?.EXTID_eis_user + "-" + this._DBFilesName;
                }
                else
                    return this._DBFilesName;
            }
            set { this._DBFilesName = value; }
        }




        /// <summary> 
        /// Returns absolution path to the database
        /// </summary>
        public string getDBFullPath()
        {
            // Inherits the per-user prefix from DBFilesName.
            return System.IO.Path.Combine(EvraDor.Synchronizator.Classes.SG.OS_Konfigurace.getAppDataDirectory(), this.DBFilesName);
        }


        /// <summary> 
        /// Return Connection string
        /// </summary>
        public String getDBConnectionstring()
        {
            return "Data Source=" + this.getDBFullPath();
        }

        /// <summary> 
        /// Return Connection string by suggested type: false=complicated, true= simple
        /// </summary>
        public String getDBConnectionstring(bool bSimple)
        {
            // Both branches produce the same string.
            if (bSimple == true)
            {
                return "Data Source=" + this.getDBFullPath();
            }

            return this.getDBConnectionstring();
        }



        /// <summary> 
        /// Heslo pro SQLITE 
        /// </summary> 
        public string DBPassword { get; set; }
    }
}
