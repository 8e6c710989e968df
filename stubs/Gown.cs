// Stand-in for the native pay SDK (Java class elapse.cosy.Gown): it takes no money, prints one
// "[pay] " line for each charge, and answers unpaid ("0,payid,payStr") unless a test sets mPaid.
using System;
using com.unity3d.player;

namespace elapse.cosy
{
    public class Gown
    {
        public static bool mPaid = false;
        static string mHandleName;

        public static void onCreate(object activity)
        {
            Console.WriteLine("[pay] onCreate");
        }

        public static void setHandleName(string name)
        {
            mHandleName = name;
            Console.WriteLine("[pay] results go to " + name);
        }

        public static void doCharge(int payid)
        {
            doCharge(payid, "");
        }

        public static void doCharge(int payid, string payStr)
        {
            Console.WriteLine("[pay] charge " + payid + " " + payStr);
            UnityPlayer.UnitySendMessage(mHandleName, "handleResult", (mPaid ? "1," : "0,") + payid + "," + payStr);
        }
    }
}
