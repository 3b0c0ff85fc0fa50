/*
 * Stand-in for the game's server: the accounts, kept in memory and saved whole to the users file (JSON) on each change.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
    public class Mail
    {
        public int Id;
        public string Type, Message;
        public long Parameter;
        public int IsRead;
    }

    public class Account
    {
        public int Id;
        public string Username, Password, Email, Name, Gender = "male", Photo = "", Pin, Date = "", Time = "";
        public long Chip, MaxChip, Bank, VipTime;
        public int Win, Lose;
        public bool Admin;                                  // may invite players to the admin room (set in the users file)
        public List<string> Receipts = new List<string>();  // store transactions credited
        public List<int> Friends = new List<int>();
        public List<Mail> Inbox = new List<Mail>();
    }

    public class Accounts
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions { IncludeFields = true };
        readonly string _file;
        public readonly List<Account> All;

        public Accounts(string file)
        {
            _file = file;
            All = File.Exists(file) ? JsonSerializer.Deserialize<List<Account>>(File.ReadAllText(file), Options) : new List<Account>();
        }

        public Account Find(string username)
        {
            return All.FirstOrDefault(a => string.Equals(a.Username, username, StringComparison.OrdinalIgnoreCase));
        }

        public Account Find(int id) { return All.FirstOrDefault(a => a.Id == id); }

        public Account Add(string username, string password, string email)
        {
            var a = new Account { Id = All.Count == 0 ? 1 : All.Max(x => x.Id) + 1, Username = username, Password = password, Email = email, Name = username };
            All.Add(a);
            return a;
        }

        public void Save()
        {
            File.WriteAllText(_file, JsonSerializer.Serialize(All, Options));
        }
    }
}
