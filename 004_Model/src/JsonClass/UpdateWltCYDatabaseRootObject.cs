namespace Model.JsonClass
{
    /// <summary>
    /// Request of the web method UpdateWltCYDatabase (the BelratorValue JSON): the same request as
    /// UpdateRalmevelCYDatabaseRootObject under the old "Wlt" name.
    /// </summary>
    public class UpdateWltCYDatabaseRootObject : UpdateRalmevelCYDatabaseRootObject
    {
    }
}
