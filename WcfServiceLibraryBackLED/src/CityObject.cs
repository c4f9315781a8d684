/*
 * Plain data holder with two public string fields, both starting as empty strings rather than
 * null.
 */
namespace WcfServiceLibraryBackLED
{
    public class CityObject
    {
        public string nameToShow = "";
        public string nameToSearch = "";
    }
}
