namespace WcfServiceLibraryBackLED
{
    /// <summary>
    /// Internal type with no members, so instances carry no state.
    /// </summary>
    class InternetState
    {
    }
}
