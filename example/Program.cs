// The COM caller's part, without COM: creates the libraries' classes, calls them through their
// interfaces with strings and prints what comes back.
using System;
using MailLib;
using PrintFrNet;

namespace Example
{
    static class Program
    {
        static int Main(string[] args)
        {
            // With no arguments the empty string reaches the usage branch; each other branch
            // indexes args directly, so a command given without its values throws
            // IndexOutOfRangeException instead of printing usage.
            switch (args.Length > 0 ? args[0] : "")
            {
                case "bank":
                    IGetBank bank = new CGetBank();
                    Console.WriteLine(bank.GetDataBank(args[1]));
                    return 0;
                case "client":
                    IGetClient client = new CGetClient();
                    Console.WriteLine(client.GetDataClient(args[1]));
                    return 0;
                case "ifns":
                    IGetIfns ifns = new CGetIfns();
                    Console.WriteLine(ifns.GetDataIfns(args[1]));
                    return 0;
                case "mail":
                    ISendingMail mail = new CSendingMail();
                    // Mail needs eleven arguments: args[1] to args[9] go through as strings in
                    // order, and args[10] goes through bool.Parse, which accepts only true or
                    // false in any letter case and throws on anything else.
                    Console.WriteLine(mail.SendMail(args[1], args[2], args[3], args[4], args[5], args[6], args[7], args[8],
                                                    args[9], bool.Parse(args[10])));
                    return 0;
                case "print":
                    PrintFR.IPrintingFRNet print = new PrintFR.CPrintingFRNet();
                    Console.WriteLine(print.PrintFRNet(args[1]));
                    return 0;
                default:
                    Console.Error.WriteLine("Example.exe bank BIK | client INN | ifns CODE | print RECORD |\n" +
                                            "  mail SERVER PORT PASSWORD FROM NAME TO SUBJECT BODY FILES DELETE");
                    // A usage error returns 1 on stderr, while every branch above returns 0
                    // whatever the library answered, so the exit code only tells bad arguments
                    // apart.
                    return 1;
            }
        }
    }
}
