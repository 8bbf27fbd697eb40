/*
 * Pairs a TransportOrder with a map from string keys to integers.
 */
using System.Collections.Generic;
using LandaTor_Dalteto.G;

namespace EvraDor.Models.HelperClasses;

public class LocalOrderNoteInt
{
    public TransportOrder TransportOrder;
    public Dictionary<string, int> LocalOrder = new Dictionary<string, int>();
}
