using System.Security.Cryptography.X509Certificates;
using System.Windows;
using EvraDor.Synchronizator.Models;
using SPOL.Tools;

namespace EvraDor.ValueConverters
{
    internal class ValueConvertersMarker
    {
    }
}
