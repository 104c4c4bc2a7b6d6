// Stand-in for the maker's Md.Data query parameter, kept only while PlugInManager.Delete names it.
namespace Md.Data
{
    public enum OperateChar
    {
        NoEqual
    }

    public class SearchParameter
    {
        public SearchParameter(string name, object value, OperateChar operate)
        {
        }
    }
}
