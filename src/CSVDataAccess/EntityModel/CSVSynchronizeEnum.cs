namespace BusinessLogic.CSVDataAccess.EntityModel
{
    /// <summary>
    /// The direction of a CSV access: a blocking read or a write.
    /// </summary>
    public enum CSVSynchronizeEnum
    {
        Read,
        Write
    }
}
