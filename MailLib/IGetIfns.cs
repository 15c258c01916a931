/*
 * COM-visible contract for the IFNS lookup that CGetIfns implements.
 */
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    public interface IGetIfns
    {

        string GetDataIfns(string ifnsKod);

    }
}
