/*
 * Parses a category string into a register category number; "7" gives 7, while "20", "-1", "abc"
 * or null give null because parsing fails or the value exceeds 19.
 */
namespace ZenneLia.Spark.Plugin.Extensions
{
    internal static class MappingExtension
    {
        public static uint? MapItemCategoryToRegister(this string itemCategory)
        {
            if (!uint.TryParse(itemCategory, out var res))
            {
                return null;
            }
            else if (res > 19)
            {
                return null;
            }
            else
            {
                return res;
            }
        }
    }
}
