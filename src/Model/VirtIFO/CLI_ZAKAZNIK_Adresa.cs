namespace MelriRex.HUB
{
    public enum SalesOrderDelivery
    {
        CustomerOwn = 3,
        Landator = 1,
        Spedice = 2
    }

    public enum SalesOrderPayment
    {
        Invoice = 0,
        InAdvance = 1,
        OnDelivery = 2,
        CashToOZ = 3
    }

}
