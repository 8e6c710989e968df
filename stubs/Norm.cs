// Stand-in for the native Android ad SDK (Java class elapse.cosy.Norm): it shows nothing, but
// prints one "[ads] " line for each thing it would show, and a video is always watched through.
using System;
using com.unity3d.player;

namespace elapse.cosy
{
    public class Norm
    {
        static string mHandleName;
        static int[] mIcon;

        public static void init(object activity)
        {
            Console.WriteLine("[ads] init");
        }

        public static void setHandleName(object activity, string name)
        {
            mHandleName = name;
            Console.WriteLine("[ads] results go to " + name);
        }

        public static void showBanner(object activity, string position)
        {
            Console.WriteLine("[ads] banner at " + position);
        }

        public static void closeBannerAd(object activity)
        {
            Console.WriteLine("[ads] banner closed");
        }

        public static void shareFb(object activity)
        {
            Console.WriteLine("[ads] share to Facebook");
        }

        public static void showFullAd(object activity, string type)
        {
            Console.WriteLine("[ads] full-screen ad " + type);
        }

        public static void showVideo(object activity, string type)
        {
            Console.WriteLine("[ads] video " + type);
            UnityPlayer.UnitySendMessage(mHandleName, "handleResult", "1");
        }

        public static void showExitDialog(object activity, string message)
        {
            Console.WriteLine("[ads] exit dialog: " + message);
        }

        public static void toast(string message)
        {
            Console.WriteLine("[ads] toast: " + message);
        }

        public static void showAlertDialog(string message)
        {
            Console.WriteLine("[ads] alert dialog: " + message);
        }

        public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation)
        {
            mIcon = new[] { x, y, w, h };
            Console.WriteLine("[ads] video icon " + imgName + " at " + x + "," + y + " sized " + w + "x" + h);
        }

        public static void hiddenVideoIcon()
        {
            mIcon = null;
            Console.WriteLine("[ads] video icon hidden");
        }

        public static bool checkVideoIconClick(float x, float y)
        {
            return mIcon != null && x >= mIcon[0] && x < mIcon[0] + mIcon[2] && y >= mIcon[1] && y < mIcon[1] + mIcon[3];
        }
    }
}
