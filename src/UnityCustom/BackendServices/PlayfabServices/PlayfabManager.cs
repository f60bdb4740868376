/*
 * Singleton front end for PlayFab client requests. Init must run first: it builds the task manager
 * and the login, character-creation and Google Play IAP validation tasks, and applies the title id
 * from the settings asset. The last two tasks are constructed with an array holding the login
 * task. Each request method packs the settings and its arguments into a dictionary under the C_
 * keys and hands it, with the caller's callback, to TryLaunchTask. A main-user login also records
 * the returned PlayFab id and raises OnPlayfabUserLogged.
 */
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using UnityCustom.BackendServices.PlayfabServices.PlayfabIAPValidation;
using UnityCustom.Framework.ChainableTasks;
using UnityEngine;

namespace UnityCustom.BackendServices.PlayfabServices
{
    public class PlayfabManager : Singleton<PlayfabManager>
    {
        /// <summary>
        /// Keys of the request dictionaries; C_LOGIN_RESULT and C_CHARACTER_CREATION_ID are read
        /// back from task results.
        /// </summary>
        public const string C_NETWORK_SETTINGS_ID = "settings";
        public const string C_LOGIN_CREATE_ACCOUNT_ID = "createAcc";
        public const string C_LOGIN_RESULT = "loginResult";
        public const string C_CHARACTER_TYPE_ID = "characterType";
        public const string C_CHARACTER_NAME_ID = "characterName";
        public const string C_CHARACTER_CREATION_ID = "characterCreationId";
        public const string C_LEADERBOARD_CHARACTER_REQUEST_ID = "leaderboardCharacterRequest";
        public const string C_LEADERBOARD_CHARACTER_RESULT_ID = "leaderboardCharacterResult";

        public const string C_GOOGLE_IAP_RECEIPT_ID = "googleIapReceipt";
        public const string C_GOOGLE_IAP_SIGNATURE_ID = "googleIapSignature";
        public const string C_GOOGLE_IAP_CURRENCYCODE_ID = "googleIapCurrency";
        public const string C_GOOGLE_IAP_PRICE_ID = "googleIapPrice";

        [SerializeField]
        [Header("Settings")]
        protected PlayfabSettings m_settings = null;

        [NonSerialized]
        private string m_playfabId = null;

        [NonSerialized]
        protected ChainableTasksManager m_tasksManager = null;

        [NonSerialized]
        protected PlayfabLoginTask m_loginTask = null;

        [NonSerialized]
        protected PlayfabCreateCharacterCloudTask m_createCharacterTask = null;

        // IAP

        [NonSerialized]
        protected PlayfabValidateGooglePlayIAPTask m_googlePlayIAPValidationTask = null;

        private event Action<string, bool> m_onPlayfabUserLogged = null;

        public void Init()
        {
            // The null check makes repeated Init calls do nothing. Before the first call every
            // task field is null, so requests throw. m_settings must be assigned in the Inspector,
            // or the title id line throws.
            if (m_tasksManager == null)
            {
                m_tasksManager = new ChainableTasksManager();
                CreateTasks();

                PlayFab.PlayFabSettings.TitleId = m_settings.SharedSettings.TitleId;
            }
        }

        /// <summary>
        /// The login task must exist before the others, because it goes into their constructor
        /// arrays; overrides that add tasks have to keep that order.
        /// </summary>
        protected virtual void CreateTasks()
        {
            // Login
            m_loginTask = new PlayfabLoginTask(null, m_tasksManager);

            // Create char
            m_createCharacterTask = new PlayfabCreateCharacterCloudTask(new IChainableTask[] { m_loginTask }, m_tasksManager);

            CreateIAPValidationTasks();
        }

        protected virtual void CreateIAPValidationTasks()
        {
            m_googlePlayIAPValidationTask = new PlayfabValidateGooglePlayIAPTask(new IChainableTask[] { m_loginTask }, m_tasksManager);
        }

        public void LoginWithCustomId(bool createAccount, bool isMainUser, Action<bool, object> callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(C_NETWORK_SETTINGS_ID, m_settings);
            data.Add(C_LOGIN_CREATE_ACCOUNT_ID, createAccount);

            // The += builds a new combined delegate, so the caller's callback runs first and
            // OnMainUserLoginCompleted second. With a null callback, only the handler runs.
            if (isMainUser)
            {
                callback += OnMainUserLoginCompleted;
            }

            m_tasksManager.TryLaunchTask(m_loginTask, data, callback);
        }

        private void OnMainUserLoginCompleted(bool success, object data)
        {
            // Only the first successful main-user login sets the id. Once logged in, later logins
            // leave the id unchanged and raise no event.
            if (success && !IsLogged())
            {
                // The as cast yields null when the result is missing or of another type, and then
                // nothing is recorded.
                LoginResult loginResult = IChainableTask.GetResultInData(data, C_LOGIN_RESULT) as LoginResult;

                if (loginResult != null)
                {
                    PlayfabId = loginResult.PlayFabId;

                    if (m_onPlayfabUserLogged != null)
                    {
                        m_onPlayfabUserLogged(loginResult.PlayFabId, loginResult.NewlyCreated);
                    }
                }
            }
        }

        public bool IsLogged()
        {
            return !string.IsNullOrEmpty(m_playfabId);
        }

        public string PlayfabId
        {
            get { return m_playfabId; }
            set { m_playfabId = value; }
        }

        public void CreateCharacter(string characterName, string characterType, Action<bool, object> callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(C_NETWORK_SETTINGS_ID, m_settings);
            // Account creation is requested only when IsUserCreated returns false, which the base
            // implementation never does.
            data.Add(C_LOGIN_CREATE_ACCOUNT_ID, !IsUserCreated());

            data.Add(C_CHARACTER_NAME_ID, characterName);
            data.Add(C_CHARACTER_TYPE_ID, characterType);
            m_tasksManager.TryLaunchTask(m_createCharacterTask, data, callback);
        }

        /// <summary>
        /// Returns an empty string when the result holds no character id.
        /// </summary>
        public static string GetCharacterIdFromCreationResult(object data)
        {
            if (IChainableTask.HasResultInData(data, C_CHARACTER_CREATION_ID))
            {
                string character = (string)IChainableTask.GetResultInData(data, C_CHARACTER_CREATION_ID);
                return character;
            }

            return string.Empty;
        }

        /// <summary>
        /// Assigning this property replaces every existing subscriber, while OnPlayfabUserLogged +=
        /// handler adds one.
        /// </summary>
        public System.Action<string, bool> OnPlayfabUserLogged { get { return m_onPlayfabUserLogged; } set { m_onPlayfabUserLogged = value; } }

        public void ValidateGoogleIAP(string receipt, string signature, string currencyCode, uint? price, Action<bool, object> callback)
        {
            Dictionary<string, object> data = new Dictionary<string, object>();
            data.Add(C_NETWORK_SETTINGS_ID, m_settings);

            data.Add(C_LOGIN_CREATE_ACCOUNT_ID, !IsUserCreated());

            data.Add(C_GOOGLE_IAP_RECEIPT_ID, receipt);
            data.Add(C_GOOGLE_IAP_SIGNATURE_ID, signature);
            data.Add(C_GOOGLE_IAP_CURRENCYCODE_ID, currencyCode);
            // A null price is stored as a null entry rather than left out.
            data.Add(C_GOOGLE_IAP_PRICE_ID, price);

            m_tasksManager.TryLaunchTask(m_googlePlayIAPValidationTask, data, callback);
        }

        /// <summary>
        /// Both checks return true unless a subclass overrides them.
        /// </summary>
        public virtual bool IsCharacterCreated()
        {
            return true;
        }

        public virtual bool IsUserCreated()
        {
            return true;
        }
    }
}
