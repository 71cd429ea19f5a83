// Stand-in for the studio's ad / store / social SDK (TallaFen.Tools.IAP.IxlatorIAPSDK).
// Every call prints one line with its arguments and never touches the network. Purchases and
// restores answer unpaid through the subscribed purchase callback; only a test's own call may
// set AnswerPaid. An ad shown calls the registered show then close callbacks.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

namespace TallaFen.Tools.IAP
{
    public static class IxlatorIAPSDK
    {
        public enum UnityCallBackFunctionsType
        {
            GetProductPrice,
            PurchaseEvent,
        }

        static Dictionary<UnityCallBackFunctionsType, string[]> s_Subscribed = new Dictionary<UnityCallBackFunctionsType, string[]>();
        static string[] s_NoneConsumables = new string[0];
        static Action s_AppWallExit, s_AdShow, s_AdClose, s_PushAdClose, s_PushAdShow;
        static bool s_PushAdFetched;

        // Set only by a test: the store then answers that the purchase went through.
        public static bool AnswerPaid { get; set; }

        static void Print(string call, params object[] args)
        {
            Debug.Log("IxlatorIAPSDK." + call + "(" + string.Join(", ", args) + ")");
        }

        public static void authenticateLocalPlayer() { Print("authenticateLocalPlayer"); }

        public static void setAppWallExitApplicaitonCallBack(string objName, Action exitCallBack)
        {
            Print("setAppWallExitApplicaitonCallBack", objName);
            s_AppWallExit = exitCallBack;
        }

        public static void setAppWallCallBack(string objName, Action<string> clickCallBack, Action closeCallBack)
        {
            Print("setAppWallCallBack", objName);
        }

        public static void setAdShowAndHideCallBack(string objName, Action showCallBack, Action closeCallBack)
        {
            Print("setAdShowAndHideCallBack", objName);
            s_AdShow = showCallBack;
            s_AdClose = closeCallBack;
        }

        public static void setPushADCallBack(string objName, Action closeCallBack, Action showCallBack)
        {
            Print("setPushADCallBack", objName);
            s_PushAdClose = closeCallBack;
            s_PushAdShow = showCallBack;
        }

        // The exit wall: the player leaves, so its exit callback runs.
        public static void ShowAppWallExit()
        {
            Print("ShowAppWallExit");
            s_AppWallExit?.Invoke();
        }

        public static void fetchPushAd(string url, int type)
        {
            Print("fetchPushAd", url, type);
            s_PushAdFetched = true;
        }

        public static bool ifSucFetchPushAd() { return s_PushAdFetched; }

        public static void showPushAd()
        {
            Print("showPushAd");
            s_PushAdShow?.Invoke();
            s_PushAdClose?.Invoke();
        }

        public static void initBannerAndInterstitial(int position) { Print("initBannerAndInterstitial", position); }

        public static void showBanner() { Print("showBanner"); }

        public static void hideBanner() { Print("hideBanner"); }

        public static void showNativeBanner() { Print("showNativeBanner"); }

        public static void hideNativeBanner() { Print("hideNativeBanner"); }

        public static void showBigAd()
        {
            Print("showBigAd");
            s_AdShow?.Invoke();
            s_AdClose?.Invoke();
        }

        public static void addBigAd() { Print("addBigAd"); }

        public static void subscribeUnityCallBackFunctions(UnityCallBackFunctionsType type, string objName, string method)
        {
            Print("subscribeUnityCallBackFunctions", type, objName, method);
            s_Subscribed[type] = new[] { objName, method };
        }

        public static void declareNoneConsumableProducts(string[] products, int count)
        {
            Print("declareNoneConsumableProducts", string.Join(" ", products), count);
            s_NoneConsumables = products;
        }

        public static void getAllProductsInfo(IntPtr[] products, int count)
        {
            var ids = new string[count];
            for (int i = 0; i < count; i++)
                ids[i] = Marshal.PtrToStringAnsi(products[i]);
            Print("getAllProductsInfo", string.Join(" ", ids), count);
        }

        public static void purchase(string productId, int type)
        {
            Print("purchase", productId, type);
            AnswerPurchase(productId);
        }

        public static void restorePurchase()
        {
            Print("restorePurchase");
            foreach (string productId in s_NoneConsumables)
                AnswerPurchase(productId);
        }

        // "id:::::result:::::currency:::::receipt:::::signature", result 1 when paid.
        static void AnswerPurchase(string productId)
        {
            if (!s_Subscribed.TryGetValue(UnityCallBackFunctionsType.PurchaseEvent, out var target))
                return;
            GameObject receiver = GameObject.Find(target[0]);
            if (receiver != null)
                receiver.SendMessage(target[1], productId + ":::::" + (AnswerPaid ? 1 : 0) + ":::::none:::::none:::::none");
        }

        public static void faceBook(string pageName, string pageId) { Print("faceBook", pageName, pageId); }

        public static void instagram(string user) { Print("instagram", user); }

        public static void twitter(string user) { Print("twitter", user); }

        public static void emailTo(string address, string subject) { Print("emailTo", address, subject); }

        public static void shareApp(string text, string imagePath, string title, string appId) { Print("shareApp", text, imagePath, title, appId); }

        public static void showGameCenter() { Print("showGameCenter"); }

        public static void openStore() { Print("openStore"); }

        public static void showRateApp(string androidPackage, string appStoreId) { Print("showRateApp", androidPackage, appStoreId); }
    }
}
