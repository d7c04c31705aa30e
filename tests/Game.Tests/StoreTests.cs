/*
 * Tests the store panel and the IAP singleton through the Menu scene. Each test opens the store
 * and buys products from a fake store that pays only when told to, then checks saved medals, the
 * ads flag and pilot data. A reflected private static field is cleared before each test, and the
 * receipt test also reads the initialised products from it to build a forged receipt.
 */
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    public class StoreTests : GameTest
    {
        /// <summary>
        /// One reflection lookup is shared by every test because the field is static.
        /// </summary>
        static readonly FieldInfo storeController = typeof(IAP).GetField("m_StoreController", BindingFlags.NonPublic | BindingFlags.Static);

        /// <summary>
        /// xUnit creates a new instance for each test, so this reset runs before every test.
        /// </summary>
        public StoreTests()
        {
            // A new start has no billing connection yet (the static outlives Engine.Reset).
            storeController.SetValue(null, null);
        }

        /// <summary>
        /// The panel's controller is fetched only after the switch, so it reflects a freshly loaded
        /// Menu scene.
        /// </summary>
        static StorePanelController OpenStore()
        {
            Load("Menu");
            Call("MainMenuUI", "SwitchPanel", "StorePanel");
            return SceneBuilder.Find("StorePanel").GetComponent<StorePanelController>();
        }

        [Fact]
        public void APurchaseNeedsTheConnectionAndPaymentThenRewardsAndSwitchesAdsOff()
        {
            Load("Menu");
            // Back from a mission: the kept IAP reports to the new store panel.
            StorePanelController store = OpenStore();
            PopupPanel popup = MainMenuUIController.Instance.popupPanel;

            // With no connection, the click fails at once and shows the popup without waiting on
            // anything.
            Call("StorePanel", "OnPurchageButtonClicked", "cash2");
            Assert.True(popup.gameObject.activeSelf);
            Assert.Equal("Connection failed!", popup.popupMessage.text);

            // The connection check's answer comes in real time: each purchase ends by hiding the loading panel.
            Program.Online();
            // Forcing the loading panel on gives RunUntil a flag to wait on until the purchase
            // attempt ends.
            store.loadingPanel.SetActive(true);
            Call("StorePanel", "OnPurchageButtonClicked", "cash2", 0f);
            RunUntil(() => !store.loadingPanel.activeSelf);
            // Online but unpaid grants no medals and leaves ads on.
            Assert.Equal("0", Saved("TotalMedals"));
            Assert.True(AdManager.Instance.AdsEnabled);

            // Only the next purchase is paid, which is why the loop below re-arms it before each
            // buy.
            FakeStore.PayNextPurchase();
            store.loadingPanel.SetActive(true);
            Call("StorePanel", "OnPurchageButtonClicked", "cash2", 0f);
            RunUntil(() => !store.loadingPanel.activeSelf);
            WWW.HostMap.Remove("www.google.com");
            // The cash2 product grants 11000, the same amount index 1 adds in the next test.
            Assert.Equal("11000", Saved("TotalMedals"));
            Assert.False(AdManager.Instance.AdsEnabled);
        }

        [Fact]
        public void EachProductGrantsItsRewardAndAllButTheSmallestPackSwitchAdsOff()
        {
            OpenStore();
            FakeStore.PayNextPurchase();
            IAP.Instance.BuyButton(0);
            Assert.Equal("5000", Saved("TotalMedals"));
            Assert.True(AdManager.Instance.AdsEnabled);

            for (int i = 1; i < 7; i++)
            {
                FakeStore.PayNextPurchase();
                IAP.Instance.BuyButton(i);
            }
            // Only five medal amounts appear, totalling 229000, so two of indices 1 to 6 grant no
            // medals; the checks below cover the boost and pilots instead.
            Assert.Equal((5000 + 11000 + 23000 + 40000 + 150000).ToString(), Saved("TotalMedals"));
            Assert.Equal("true", DatabaseManager.Instance.GetValue("PernamentBoost"));
            IList unlocked = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"];
            IList upgrades = (IList)DatabaseManager.Instance.playerDataDictionary["PilotUpgrades"];
            // The first five pilots must each be unlocked at upgrade level 3.
            for (int i = 0; i < 5; i++)
            {
                Assert.True((bool)unlocked[i]);
                Assert.Equal("3", upgrades[i].ToString());
            }
            Assert.False(AdManager.Instance.AdsEnabled);
        }

        [Fact]
        public void AReceiptTheStoreNeverIssuedGrantsNothing()
        {
            StorePanelController store = OpenStore();
            store.loadingPanel.SetActive(true);
            // The all-pilots product of the store that IAP initialised.
            Product pilots = ((IStoreController)storeController.GetValue(null)).products.all[6];
            // The receipt names the real product id and the fake store's issuer, but its
            // transaction id is one the store never issued.
            pilots.receipt = "{\"Store\":\"GooglePlay\",\"TransactionID\":\"forged\",\"Payload\":\"{}\",\"productId\":\"" + pilots.definition.id + "\",\"IssuedBy\":\"" + FakeStore.Issuer + "\"}";

            // Complete is returned even though nothing is granted: the loading panel is still
            // hidden, pilot 1 stays locked and ads stay on.
            Assert.Equal(PurchaseProcessingResult.Complete, IAP.Instance.ProcessPurchase(new PurchaseEventArgs(pilots)));
            Assert.False(store.loadingPanel.activeSelf);
            Assert.False((bool)((IList)DatabaseManager.Instance.playerDataDictionary["PilotUnlocked"])[1]);
            Assert.True(AdManager.Instance.AdsEnabled);
        }
    }
}
