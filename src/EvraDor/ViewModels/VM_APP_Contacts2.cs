/*
 * Exposes one read-only string property, MAPA, which on every read resolves a fixed data id of
 * type ObjectType.StaticZDROJ into an absolute file path.
 */
using EvraDor.E;


using EvraDor.G;
 

using System;
using System.ComponentModel;
using PRITENIX;
using System.Net.Http;
using System.Windows.Controls;
using System.Windows;
using EvraDor.Synchronizator;
using EvraDor.Synchronizator.Models;
using static EvraDor.Synchronizator.Classes.SE;
using EvraDor.DataModels;
using OS_LandaTor_Dalteto.G;
using System.Windows.Threading;
 
 

namespace EvraDor.ViewModels
{
    public class VM_APP_Contacts2 : VM_APP_base
    {
        #region"Properties"
        public String MAPA { 
            get 
            { 
                bool m_bCache=false;
                string m_PathAbsoluteToImage="";
                // The cache flag written by this call is ignored and only the second out argument
                // is returned; the lookup runs again on every read because the property keeps
                // nothing.
                G.U.DATA_ID_TO_FilePath(ObjectType.StaticZDROJ, C.DATAID_MAPA_MALA, out m_bCache, out m_PathAbsoluteToImage);
                return m_PathAbsoluteToImage; 
            } 
        }
        #endregion
        #region" CONSTRUCTORS "
        public VM_APP_Contacts2()
        {
            if (LicenseManager.UsageMode == LicenseUsageMode.Designtime)
            {

            }
        }
        #endregion
    }
}
