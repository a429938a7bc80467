using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Pelbelix.Helpers;
using Pelbelix.Host;
using Pelbelix.Models;
using Pelbelix.NetWork;
using Pelbelix.Services.Concrete;
using Plugin.Settings;

namespace Pelbelix.Tests
{
    // The backend stand-in (stubs/Server) started once in this process on a free loopback port, with the
    // app pointed at it and its settings kept in a file of its own.
    public static class TestServer
    {
        static readonly object gate = new object();
        static WebApplication app;
        static int phones;

        public static string Api
        {
            get
            {
                lock (gate)
                {
                    if (app == null)
                    {
                        CrossSettings.FilePath = Path.Combine(Path.GetTempPath(), "pelbelix-tests-" + Path.GetRandomFileName() + ".json");
                        app = ServerHost.Start("http://127.0.0.1:0");
                        NetworkConstant.BASEURL = app.Urls.First() + "/Api/";
                    }
                    return NetworkConstant.BASEURL;
                }
            }
        }

        // The app started the way the phone starts it, through the host's own set-up (stubs/Host).
        public static App App
        {
            get { return HostSetup.Start(Api); }
        }

        // The seeded seller of seed.json.
        public const string SellerPhone = "13800000001";
        public const string SellerPassword = "123456";

        public static string NewPhone()
        {
            return "139" + (System.Environment.ProcessId % 10000).ToString("D4") + Interlocked.Increment(ref phones).ToString("D4");
        }

        // Registers a new user on the server and stores the session the way the app does after signing in.
        public static async Task<User> SignUp(EnumUserRole role, string shopName = null)
        {
            _ = Api;
            var phone = NewPhone();
            var response = await new AccountService().Register(new User { PhoneNumber = phone, ValidateCode = await SmsCode(phone, "1"), Password = "pass123", UserRole = (int)role + MessageConstant.NETWORK_ROLE_BUYER, ShopName = shopName });
            Store(response.Value);
            return response.Value;
        }

        // Asks the server to text a code to the phone (sysCode: 1 register, 2 reset, 3 customise, 4 seek) and
        // reads it from what the server prints.
        public static async Task<string> SmsCode(string phone, string sysCode)
        {
            _ = Api;
            var was = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { await new AccountService().PostSendSMS(new SendSmsItem { phoneNumber = phone, sysCode = sysCode }); }
            finally { Console.SetOut(was); }
            return PrintedCode(output.ToString());
        }

        public static string PrintedCode(string printed)
        {
            return Regex.Match(printed, @"验证码是 (\d{6})").Groups[1].Value;
        }

        public static async Task<User> SignIn(string phone, string password)
        {
            _ = Api;
            var response = await new AccountService().Login(new WxLoginModel { userPhone = phone, password = password });
            Store(response.Value);
            return response.Value;
        }

        static void Store(User user)
        {
            // What an earlier test left running answers first, so it can't clear the new session.
            if (HostSetup.App != null)
                HostSetup.Settle();
            Settings.SaveUser(user);
        }
    }
}
