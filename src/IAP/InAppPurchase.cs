using System;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;
using UnityEngine.UI;

namespace IAP
{
    /// <summary>
    /// Sets up Unity IAP with one non-consumable product and applies ad removal when it is bought
    /// or is already owned.
    /// </summary>
    public class InAppPurchase : MonoBehaviour, IStoreListener
    {
        private static IStoreController m_StoreController;          // 구매 처리 컨트롤 관련 Unity 유니티 IAP의 최상위 시스템 인터페이스 
        private static IExtensionProvider m_StoreExtensionProvider; // 애플 및 구글 플랫폼 확장을 지원 해주는 인터페이스 

        // 유니티 유니티 콘솔(Unity Developer Dashboard에서 설정해준 인앱 프로덕트의 ID  
        public static string kProductIDNoAD = "no_advertisement";                           // 광고 제거 상품 단품
        private static string kProductNameAppleSubscription = "com.unity3d.subscription.new";      // 애플은 구독 처리 지원 등록 
        private static string kProductNameGooglePlaySubscription = "com.unity3d.subscription.original"; // 구글 또한 구독 처리 지원 등록.

        Text log;

        // Use this for initialization
        void Start()
        {
            // IAP초기화 하지 못하면 최상위 시스템 인터페이스를 못 잡아내기 때문에 아마 실패일 것.
            log = GameObject.Find("Canvas/log").GetComponent<Text>();
            // The controller is static, so a second instance or a scene reload does not start
            // Unity IAP again.
            if (m_StoreController == null)
            {
                InitializePurchasing();
            }
        }

        public void Init()
        {
            if (m_StoreController == null)
            {
                // 구매에 대한 유니티을 초기화 시켜준다.
                InitializePurchasing();
                log.text = "Init";
            }
        }

        public void InitializePurchasing()
        {
            // 유니티 Default 값이 null이였을 경우 매번 초기화 시켜줌
            // Init시킨 인터페이스 객체가 null이 아닐 경우에는 따로 초기화를 실시하지 않음.
            // 그러면 early Exit(조기종료)
            if (IsInitialized())
            {
                return;
            }

            // UnityIAP 설정 방식 처리허가(Purchasing) 모드(Unity Developer Dashboard를 이용한)를 통해 초기화 준비
            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            // ProductType 은 소비형, 비소비형, 그리고 구독형으로 나뉨
            // 구글 스토어에 정상적으로 등록된 카탈로그(상품)으로만 처리해준다. 
            builder.AddProduct(kProductIDNoAD, ProductType.NonConsumable);     // 광고제거 비소모품
            log.text = "AddProduct";
            // Initialization is asynchronous. The result comes back through OnInitialized or
            // OnInitializeFailed, and until then IsInitialized is false and purchases are refused.
            UnityPurchasing.Initialize(this, builder);
        }

        // 초기화에 대한 상태체크인가?
        // 인터페이스 체크
        private bool IsInitialized()
        {
            // 사실 아래와 같은 방식은 IAB 공식 레퍼런스엔 없다. 단순히 인터페이스 컨트롤러 유무만 판단
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void BuyNoAD()
        {
            BuyProductID(kProductIDNoAD);
            log.text = "BuyNoAD";
        }

        // 공식 문서에서 아이템 구입항목을 설명하는 메서드
        private void BuyProductID(string productId)
        {
            // 초기화 상태를 판단하여 속성값 필드처리
            // 콘솔에서 작업을 실시한 IAP의 lock 상태를 Unity의 상태와 연동. 그리고 구매
            if (IsInitialized())
            {
                // Unity IAP가 초기화 되었다.
                // 스토어 인터페이스의 유니티 Product 에서 카탈로그(콘솔에서 등록한 인앱 상품)읽어옴
                Product product = m_StoreController.products.WithID(productId); // 미리 로딩해놓은 상품들의 목록을 스토어를 통해 제공해주는 products 객체
                                                                                // 유니티 IAP 최상단의최상위 인터페이스를 통해 조회한다.

                if (product != null && product.availableToPurchase)
                {
                    Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                    // 이런 형태의 구입처리는 메서드가 호출된 이후 비동기형식으로 유니티 IAB 내에서 처리되고 
                    // 결제 상황에 따라 OnPurchasFailed or OnProcessPurchase를 통해 콜백을 통해 후속 처리를 진행한다.
                    m_StoreController.InitiatePurchase(product);
                }
                else
                {
                    Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                }
            }
            else
            {
                Debug.Log("BuyProductID FAIL. Not initialized.");
                log.text = "BuyProductID FAIL";
            }
        }

        public void RestorePurchases()
        {
            if (!IsInitialized()) { Debug.Log("RestorePurchases FAIL. Not initialized."); return; }

            // Restore runs only on iOS and macOS. On every other platform it just logs and
            // returns.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
            {
                // 애플의 App Store
                // restoration of purchases.
                Debug.Log("RestorePurchases started ...");

                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // The callback only reports whether the restore ran. Restored items arrive through
                // ProcessPurchase.
                apple.RestoreTransactions((result) => {
                    Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
                });
            }
            else  // 안드로인드는 복원이 자동으로 처리된다.
            {
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
            }
        }

        // 사실상 거의 대부분 이곳에서 하는 건 OnPurchaseFailed와 ProcesWuPurchase (성공)을 처리한다.
        /// <summary>
        /// Unity Purchasing 이 초기화 되었다. 근데 실패할 수 있으니 유의해줄 것. 
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");

            // 초기화 후 Store Extension 컨트롤 객체와 구글 혹은 애플에 대한 Extension 컨트롤 객체를 받아오고 
            // 내부 상품 리스트 등의 상황을 처리해준다.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            // An owned non-consumable has a receipt at startup, so ad removal is applied again on
            // every start without a new purchase.
            Product product = m_StoreController.products.WithID(kProductIDNoAD);
            if (product != null && product.hasReceipt) // 이미 구매한 영수증이 있으면
            {
                GameManager.buyNoAD();                   // 광고 제거 적용
            }

        }

        // Unity IAP 가 Unity콘솔을 이용하여 등록한 ProductCatalog를 제대로 읽어오지 못할 때.
        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
        }

        // 구매가 최종 승인되었을 때 Process 진행...
        // 실제 컨슘 처리나 또는 후 처리용으로 따로 처리해야하는 항목들에 대한 코어 작성 
        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            // 인스펙터에 미리 등록해 놓았던 콘솔의 ProductID 상품과 동일한지 체크를 한다.
            // 사실상 중복 조치임
            if (String.Equals(args.purchasedProduct.definition.id, kProductIDNoAD, StringComparison.Ordinal))
            {
                Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));
                log.text = "BuyPASS";

                GameManager.buyNoAD();
            }
            else
            {
                Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
            }

            //항상 이 값을 반환해줄 것.
            return PurchaseProcessingResult.Complete;
        }

        public void ProcessPurchase(Product product)
        {
        }

        // 구매실패시 FAIL 의 원인을 알려줌.
        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            log.text = failureReason.ToString();
            // Reports the store-specific ID, which can differ from the definition ID used
            // elsewhere.
            Debug.Log(String.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
            product.definition.storeSpecificId, failureReason));
        }
    }
}
