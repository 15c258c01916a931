// Stand-in for the Dadata client package's model: only the members that MailLib reads.
using System;
using System.Collections.Generic;

namespace Dadata.Model
{
    public class SuggestResponse<T>
    {
        public List<Suggestion<T>> suggestions;
    }

    public class Suggestion<T>
    {
        public T data;
    }

    public class Bank
    {
        public BankName name;
        public string correspondent_account;
        public string inn;
        public string kpp;
        public State state;
        public Address address;
        public string phone;
    }

    public class BankName
    {
        public string payment;
        public string @short;
    }

    public class Party
    {
        public PartyName name;
        public State state;
        public string kpp;
        public string ogrn;
        public DateTime? ogrn_date;
        public string okved;
        public string okpo;
        public string type;
        public Management management;
        public Address address;
    }

    public class PartyName
    {
        public string full_with_opf;
        public string short_with_opf;
    }

    public class State
    {
        public string status;
        public DateTime? registration_date;
        public DateTime? liquidation_date;
    }

    public class Management
    {
        public string name;
        public string post;
    }

    public class Address
    {
        public string unrestricted_value;
    }
}
