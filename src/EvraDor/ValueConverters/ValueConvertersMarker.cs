/*
 * An empty internal class with no members or behaviour, in the EvraDor.ValueConverters namespace.
 */
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using EvraDor.Synchronizator.Models;

namespace EvraDor.ValueConverters
{
    internal class ValueConvertersMarker
    {
    }
}
