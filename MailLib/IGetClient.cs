/*
 * COM-visible contract for the INN lookup that CGetClient implements.
 */
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    public interface IGetClient
    {

        string GetDataClient(string inn);

    }
}
