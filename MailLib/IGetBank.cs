/*
 * COM-visible contract for the bank lookup that CGetBank implements.
 */
using System.Runtime.InteropServices;

namespace MailLib
{
    [ComVisible(true)]
    public interface IGetBank
    {

        string GetDataBank(string bankBik);

    }
}
