/*
 * Defines WorkOrder, whose nine members take the default values 0 through 8 by position.
 */
namespace MelriRex.HUB
{
    public enum WorkOrder
    {
        Order_A,
        Order_B,
        Order_C,
        Order_D,
        Order_E,
        Order_T1_1_F,
        Order_T1_2_G,
        Order_T2_1_H,
        Order_T2_2_I
    }
}
