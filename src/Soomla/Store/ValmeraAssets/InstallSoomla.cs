/*
 * Keeps one object alive across scenes that listens to Soomla store and profile events and then
 * starts both services. Awake keeps the first instance. For a later duplicate it destroys only
 * this component, not its game object. Start subscribes the handlers before it calls
 * SoomlaStore.Initialize and SoomlaProfile.Initialize, so the initialization events reach them.
 * The event handlers set isSoomlaStoreInitialized and isRestoreFinished; isSycnFinished and
 * isSoomlaDone are never set in this class.
 */
using System;
using UnityEngine;
using Soomla;
using Soomla.Store;
using Soomla.Profile;
using UnityEngine.SceneManagement;
using Soomla.Store.ValmeraAssets;

namespace Soomla.Store.ValmeraAssets
{
    public class InstallSoomla : MonoBehaviour
    {
        private static InstallSoomla instance = null;
        void Awake()
        {
            if (instance == null)
            {
                instance = this;
                DontDestroyOnLoad(gameObject);
            }
            else
            {
                // Destroy(this) removes just the duplicate component. Its game object and any
                // other components stay in the scene.
                Destroy(this);
            }
        }

        /// <summary>
        /// These flags start false and are only ever set to true, never reset.
        /// </summary>
        public bool isSoomlaStoreInitialized = false;
        public bool isSycnFinished = false;
        public bool isRestoreFinished = false;
        public bool isSoomlaDone = false;
        // Soomla store
        public void onSoomlaStoreInitialized()
        {
            isSoomlaStoreInitialized = true;
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!Soomla Store has finished.");
        }
        public void onGoodBalanceChanged(VirtualGood good, int balance, int amountAdded)
        {
            SoomlaUtils.LogDebug("TAG", good.ID + " now has a balance of " + balance);

        }
        public void onRestoreTransactionsStarted()
        {
            Debug.Log("onRestoreTransactionsStarted");
        }

        public void onRestoreTransactionsFinished(bool success)
        {
            // A failed restore only logs and leaves isRestoreFinished false.
            if (success)
            {
                Debug.Log("onRestoreTransactionsFinished => success = true");
                isRestoreFinished = true;
            }
            else
            {
                Debug.Log("onRestoreTransactionsFinished => success = false");
            }
        }
        // Soomla profile
        public void onSoomlaProfileInitialized()
        {
            Debug.Log("Soomla Profile Initialized");
            // The automatic login runs only on the first profile initialization, when FIRSTLOGIN
            // is missing or empty. Setting it to "1" skips this on later launches, even if the
            // login fails.
            if (KeyValueStorage.GetValue("FIRSTLOGIN") == null || KeyValueStorage.GetValue("FIRSTLOGIN") == String.Empty)
            {
                KeyValueStorage.SetValue("FIRSTLOGIN", "1");
                // The provider comes from PlayerPrefs "SOCIAL_LOGIN". An unknown or empty value
                // logs in nowhere, and each known provider is logged in only if it is not already.
                if (PlayerPrefs.GetString("SOCIAL_LOGIN") == "FACEBOOK")
                {
                    if (!SoomlaProfile.IsLoggedIn(Provider.FACEBOOK))
                    {
                        SoomlaProfile.Login(Provider.FACEBOOK);
                    }
                }
                else if (PlayerPrefs.GetString("SOCIAL_LOGIN") == "GOOGLE")
                {
                    if (!SoomlaProfile.IsLoggedIn(Provider.GOOGLE))
                    {
                        SoomlaProfile.Login(Provider.GOOGLE);
                    }
                }
                else if (PlayerPrefs.GetString("SOCIAL_LOGIN") == "TWITTER")
                {
                    if (!SoomlaProfile.IsLoggedIn(Provider.TWITTER))
                    {
                        SoomlaProfile.Login(Provider.TWITTER);
                    }
                }
                else if (PlayerPrefs.GetString("SOCIAL_LOGIN") == "GAME_CENTER")
                {
                    if (!SoomlaProfile.IsLoggedIn(Provider.GAME_CENTER))
                    {
                        SoomlaProfile.Login(Provider.GAME_CENTER);
                    }
                }
            }
        }
        public void onLoginStarted(Provider provider, bool autoLogin, string payload)
        {
            Debug.Log("onLoginStarted----provider:" + provider + "||autoLogin:" + autoLogin + "||payload:" + payload);
        }
        public void onLoginFinished(UserProfile userProfile, bool autoLogin, string payload)
        {
            Debug.Log("onLoginFinished----userProfile:" + userProfile.Username + "||autoLogin:" + autoLogin + "||payload:" + payload);
            // The welcome toast shows only for Google and Game Center logins. Other providers just
            // log.
            if ((userProfile.Provider == Provider.GOOGLE) || (userProfile.Provider == Provider.GAME_CENTER))
            {
                Sole.GlobalCanvas.Toast("Hi," + userProfile.Username + " .Successfully logged in");
            }
        }
        public void onLoginCancelled(Provider provider, bool autoLogin, string payload)
        {
            Debug.Log("onLoginCancelled----provider:" + provider + "||autoLogin:" + autoLogin + "||payload:" + payload);
        }

        public void onLogoutFinished(Provider provider)
        {
            Debug.Log("Log out Finished");
            Sole.GlobalCanvas.Toast("Successfully logged out");
        }
        public void onSocialActionFinished(Provider provider, SocialActionType action, string payload)
        {
            // The payload goes straight to the message box.
            Sole.GlobalCanvas.MessageBoxShow(payload);
            Debug.Log("onSocialActionFinished:" + payload);
        }


        public void onSocialActionFailed(Provider provider, SocialActionType action, string message, string payload)
        {
            Sole.GlobalCanvas.MessageBoxShow("Sorry," + message + ".This function is maintaining, please use MORE button instead");
            Debug.Log("onSocialActionFailed:" + message);
        }

        public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
        {
            // Shows the success message only in the scene named "store". The payload is the second
            // argument to StoreInventory.BuyItem, which ItemInShop sets to the item's name.
            if (SceneManager.GetActiveScene().name == "store") {
                Sole.GlobalCanvas.MessageBoxShow("You have bought [" + payload + "] successfully!");
            }
        }
 
        // Use this for initialization
        void Start()
        {
            // Handlers are added before the Initialize calls below so no initialization event is
            // missed. Each new instance that reaches Start adds them again.
            StoreEvents.OnRestoreTransactionsStarted += onRestoreTransactionsStarted;
            StoreEvents.OnRestoreTransactionsFinished += onRestoreTransactionsFinished;

            StoreEvents.OnSoomlaStoreInitialized += onSoomlaStoreInitialized;
            StoreEvents.OnGoodBalanceChanged += onGoodBalanceChanged;
            StoreEvents.OnItemPurchased += onItemPurchased;

            ProfileEvents.OnSoomlaProfileInitialized += onSoomlaProfileInitialized;
            ProfileEvents.OnLoginStarted += onLoginStarted;
            ProfileEvents.OnLoginFinished += onLoginFinished;
            ProfileEvents.OnLoginCancelled += onLoginCancelled;
            ProfileEvents.OnLogoutFinished += onLogoutFinished;
            ProfileEvents.OnSocialActionFinished += onSocialActionFinished;
            ProfileEvents.OnSocialActionFailed += onSocialActionFailed;

            // The store starts with the ValmeraStoreAssets catalog. Store item lookups elsewhere
            // rely on the IDs it defines.
            SoomlaStore.Initialize(new ValmeraStoreAssets());
            SoomlaProfile.Initialize();
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
