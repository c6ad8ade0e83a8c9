/*
 * Low-level calls that return an int code and fill a caller's StringBuilder, passing its length by
 * ref.
 */
using System.Text;

namespace ZenneLia.Spark.Plugin
{
    public interface IProvider
    {
        int Initialize(int port, StringBuilder response, ref int responseLength);

        int Request(string command, int code, StringBuilder response, ref int responseLength);
    }
}
