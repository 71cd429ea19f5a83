/*
 * Manages the in-app purchase that removes ads, and the banner advertising, through IxlatorIAPSDK,
 * as a scene singleton exposed through Inst. Awake stores the instance, registers SDK callbacks,
 * declares the no-ads product and requests its info; Start then shows or hides the banner
 * depending on IsNoAds. NoAds starts a purchase, and the SDK's reply arrives as a delimited string
 * in purchaseCallBack. On success it marks the game ad-free, saves config and sets a flag that
 * Update consumes to hide the banner and the no-ads button. ShopItems separately collects
 * IShopItem components from its child objects into a cached list with unique names.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Collections;
using TallaFen.Tools.IAP;
using System.Runtime.InteropServices;

namespace TallaFen.Tools.Shop
{
	/// <summary>
	/// 应用商店
	/// </summary>
    public class Shop : MonoBehaviour
    {
        const string SHADER_UNACTIVATED = "Custom/Grey";
        const string ITEM_KEY_NAME = "_Name";
        const string ITEM_KEY_DESC = "_Desc";
        public const string KEY_PARAMS_BUTTON_CLICKED_BUTTON = "ButtonType";
        public const string KEY_PARAMS_BUTTON_CLICKED_ITEM = "Item";
        const float LIKE_WAIT_TIME = 2;

        /// <summary>
        /// Carries the item id, success flag, currency, receipt and signature, the same five values
        /// purchaseCallBack extracts.
        /// </summary>
        public delegate void PuchaseDelegate(string pItemID, bool pSucceded, string pCurrencyName, string pRecipt, string pSignature);
        public event PuchaseDelegate purchaseReturned;
        public event Action<bool> noAdsReturned;
        public event Action<Dictionary<string, object>> buttonClicked;

        /// <summary>
        /// Assigned in Awake, so with more than one Shop in a scene the last one to wake is the one
        /// returned.
        /// </summary>
        static Shop mInstance;
        public static Shop Inst {
            get {
                return mInstance;
            }
        }

        private Dictionary<string, Shader> mOriginalShaders = new Dictionary<string, Shader>();
        private bool mIsSDKInited = false;
        SystemLanguage mLanguage = SystemLanguage.English;
        private bool mItemPricesFetched = false;
        /// <summary>
        /// Set when a purchase request is sent and cleared when purchaseCallBack runs, so a second
        /// NoAds call while waiting is ignored.
        /// </summary>
        private bool mPurchaseProcessing = false;
        public ShopItems m_ItemModels;

        public bool IsNoAds
        {
            get
            {
                return mIsNoAds;
            }
            set {
                mIsNoAds = value;
            }
        }

        public bool IsSoundOn { get; set; }


        #region Public Api for Game Source

        public string m_NoadsID_Android;
        public string m_NoadsID_IOS;
        /// <summary>
        /// Returns the Android id on every platform; the IOS field is not read in this class.
        /// </summary>
        public string NoadsID {
            get {
                return m_NoadsID_Android;
            }
        }
        public String NoadsPriceUnit { get; set; }
        public float NoadsPriceAmount { get; set; }

        private String NoAdsID
        {
            get
            {
                return m_NoadsID_Android;
            }
        }

 


        public string m_AppName_Android, m_AppName_IOS;
        /// <summary>
        /// As with NoadsID, only the Android field is returned.
        /// </summary>
        public string AppName {
            get {
                return m_AppName_Android;
            }
        }


        public string m_AppID_Android, m_AppID_IOS;
        public string AppID {
            get {
                return m_AppID_Android;
            }
        }
        #endregion


        AudioSource mAudioSource;
        public AudioClip m_ButtonAudioClip;

        #region Unity Callback  
        /// <summary>
        /// mInstance must be assigned before InitShop, because InitADK reads the no-ads id through
        /// Inst.
        /// </summary>
        void Awake() {
            mInstance = this;
            InitShop();
        }

        void Start() {
            InitBanners();
        }
        bool mDoNoads;
        /// <summary>
        /// Applies a successful no-ads purchase on the next frame by hiding the banner and
        /// deactivating the start screen's no-ads button, then clears the flag so this runs once
        /// per purchase.
        /// </summary>
        void Update() {
            if(mDoNoads) {
                IxlatorIAPSDK.hideBanner();
                UIController.Inst.m_StartUI.m_NoAdsButton.SetActive(false);
                mDoNoads = false;
            }
        }
        #endregion

        private void InitShop() {
            InitADK();
        }

        void InitBanners() {
            if(!Inst.IsNoAds) {
                IxlatorIAPSDK.initBannerAndInterstitial(0);
                IxlatorIAPSDK.showBanner();
            } else {
                IxlatorIAPSDK.hideBanner();
            }
        }

        /// <summary>
        /// Runs once per instance. The subscriptions pass this game object's name plus method names
        /// as strings, so renaming purchaseCallBack requires changing its string here too. The
        /// product id is passed once as a managed string array and once as an ANSI pointer from
        /// StringToCoTaskMemAnsi, with count 1 for both.
        /// </summary>
        void InitADK() {
            if(!mIsSDKInited) {
                IxlatorIAPSDK.subscribeUnityCallBackFunctions(IxlatorIAPSDK.UnityCallBackFunctionsType.GetProductPrice, this.gameObject.name, "getProductPriceCallBack");
                IxlatorIAPSDK.subscribeUnityCallBackFunctions(IxlatorIAPSDK.UnityCallBackFunctionsType.PurchaseEvent, this.gameObject.name, "purchaseCallBack");

                int count = 1;
                String[] NoneConsumableProductsTemp = new String[count];
                NoneConsumableProductsTemp[0] = Inst.GetNoAdsID();

                IxlatorIAPSDK.declareNoneConsumableProducts(NoneConsumableProductsTemp, 1);
                IntPtr[] ptrArray = new IntPtr[count];
                ptrArray[0] = Marshal.StringToCoTaskMemAnsi(NoAdsID);

                IxlatorIAPSDK.getAllProductsInfo(ptrArray, count);
                mIsSDKInited = true;
            }
        }


        /// <summary>
        /// Expects five fields separated by ":::::" in the order item id, result, currency, receipt
        /// and signature, e.g. "noads:::::1:::::USD:::::r:::::s". Empty fields are dropped by the
        /// split, so a reply with an empty receipt yields four parts and is ignored. Only a result
        /// of 1 counts as success, and a non-numeric result is logged. The processing flag is
        /// cleared first, so a new purchase is allowed whatever the outcome.
        /// </summary>
        private void purchaseCallBack(string retstr) {
            Inst.mPurchaseProcessing = false;
			string[] parms = {":::::"};
			string[] strInfos = retstr.Split(parms,StringSplitOptions.RemoveEmptyEntries);

			if (strInfos == null)
				return;
			
			if (strInfos.Length != 5)
				return;

			int i = 0;
			int j = i + 1;
			int k = i + 2;
			int m = i + 3;
			int n = i + 4;
			string pItemID = strInfos[i];
			string strResult = strInfos[j];
			string pCurrencyName = strInfos[k];
			string pRecipt = strInfos[m];
			string pSignature = strInfos[n];
			int intResult = 0;
			try{
				intResult = int.Parse(strResult);
				if(intResult == 1){
					Inst.IsNoAds = true;
					// The banner and button changes are left to Update rather than made here.
					mDoNoads = true;
					ConfigHelper.SeveConfig();
					AnalysisMgr.Inst.OnUIEvent("Purchase:NoAds");
				}
			}catch{
				Debug.LogError ("Invalid params on [purchaseCallBack]:" + retstr);
			}
        }

		/// <summary>
		/// 关闭广告
		/// </summary>
        public void NoAds() {
            // Skips the request once ads are already removed; item type 0 is handed to the SDK
            // unchanged.
            if(!mIsNoAds)
                Purchase(NoAdsID, 0);
        }

        public string GetNoAdsID()
        {
            return NoadsID;
        }
        private bool mIsNoAds = false;

        /// <summary>
        /// Ignores calls while an earlier purchase is still pending.
        /// </summary>
        private void Purchase(string pItemID, int pItemType) {
            if(!mPurchaseProcessing) {
                mPurchaseProcessing = true;
                IxlatorIAPSDK.purchase(pItemID, pItemType);
            }
        }
    }
}

/// <summary>
/// 提供子物体作为商店物品
/// </summary>
namespace TallaFen.Tools.Shop
{
    /// <summary>
    /// 商店物品列表
    /// </summary>
    public class ShopItems : MonoBehaviour
    {
        List<IShopItem> items;

        /// <summary>
        /// On the first call, builds the list from direct children that carry an IShopItem
        /// component, in child order; later calls return the same list, so children added
        /// afterwards are not picked up. Two children with the same Name throw an exception.
        /// </summary>
        public IEnumerable<IShopItem> GetItems()
        {
            if (items != null)
                return items;

            items = new List<IShopItem>();
            //遍历子物体，添加商店项
            var childCount = transform.childCount;
            List<string> names=new List<string>(childCount);
            for (int i = 0; i < childCount; i++)
            {
                var item = transform.GetChild(i).GetComponent<IShopItem>();
                if (item == null)
                    continue;
                
                //do not allow same item name
                if(names.Contains(item.Name))
                    throw new Exception("duplicate item name:" + item.Name);
                
                items.Add(item);
                names.Add(item.Name);
            }
            
            return items;
        }
    }
}
