using System;
using System.Collections.Generic;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Abstract class imposing a pattern of saving data into a buffer -local or remote-.
    /// The ISaver object do the 1-1 relation with concret datas : there is no cache logic.
    /// 
    /// The logic is contained in the ISaveObject, having its other counterpart in the ISaver.
    /// To do so it uses the savers in two ways : indirectly via the SaveObject with the fetch and save calls, 
    /// and directly with the GetValue -by data type- & SetValue methods.
    /// The good use of IStaveObject's variants enforces the 1 to 1 correlation between the SaveObject and the Saver.
    /// 
    /// We can ask a ISaveObject whether to cache or not.
    /// The role of ISaveObject is to do the replication / caching logic.
    /// As opposed to the ISaver, which is many to one.
    /// </summary>
    public abstract class ISaver
    {
        // public : [fetch|save] call with the concrete ISaveObject
        /// <summary>
        /// Called before saving a SaveObject. Allow the saver to prepare the saving.
        /// Then the Save method will be called.
        /// </summary>
        /// <param name="saveObject">Save object.</param>
        public abstract void OnPreSave(ISaveObject saveObject);
        /// <summary>
        /// The saver must call onDataFetched with itself, the outcome and the additionalData it was
        /// given.
        /// </summary>
        public abstract void Fetch(ISaveObject saveObject, object additionalData, Action<ISaver, bool, object> onDataFetched);

        /// <summary>
        /// Ask whether can or not the saver can grant the data associated to the saveObject.
        /// Typically return trues whether controlled by a web service, or if the corresponding cachedSoze not being too old.
        /// </summary>
        /// <returns><c>true</c> if this instance can data be retireved the specified saveObject; otherwise, <c>false</c>.</returns>
        /// <param name="saveObject">Save object.</param>
        public abstract bool CanDataBeRetrieved(ISaveObject saveObject);

        // this call returns the last time the saveObject data was modified on the save machine
        public abstract DateTime GetLastUpdateTime(ISaveObject saveObject);
        /// <summary>
        /// Written by Save through a UTC timestamp unless the meta object forbids it.
        /// </summary>
        public abstract void SetLastUpdateTime(ISaveObject saveObject, DateTime dateTime);

        public abstract void SetInt(ISaveObject saveObject, int value, string key);
        /// <summary>
        /// List and dictionary getters accept an existing collection to refill; savers may return
        /// null when nothing is stored.
        /// </summary>
        public abstract int GetInt(ISaveObject saveObject, string key, int defaultValue = 0);

        public abstract void SetFloat(ISaveObject saveObject, float value, string key);
        public abstract float GetFloat(ISaveObject saveObject, string key, float defaultValue = 0.0f);

        public abstract void SetString(ISaveObject saveObject, string value, string key);
        public abstract string GetString(ISaveObject saveObject, string key, string defaultValue = "");

        public abstract void SetBool(ISaveObject saveObject, bool value, string key);
        public abstract bool GetBool(ISaveObject saveObject, string key, bool defaultValue = false);

        public abstract void SetListOfIntArrays(ISaveObject saveObject, List<int[]> value, string key);
        /// <summary>
        /// Returns null when nothing is stored; otherwise the given list is cleared and refilled,
        /// or a new one is created.
        /// </summary>
        public abstract List<int[]> GetListOfIntArrays(ISaveObject saveObject, string key, List<int[]> listToFill);

        public abstract void SetDictionnaryStringInt(ISaveObject saveObject, IDictionary<string, int> value, string key);
        public abstract IDictionary<string, int> GetDictionnayStringInt(ISaveObject saveObject, string key, IDictionary<string, int> dictionnaryToFill);

        public abstract void SetDictionnaryIntFloat(ISaveObject saveObject, IDictionary<int, float> value, string key);
        public abstract IDictionary<int, float> GetDictionnayIntFloat(ISaveObject saveObject, string key, IDictionary<int, float> dictionnaryToFill);

        public abstract void SetIntList(ISaveObject saveObject, List<int> value, string key);
        public abstract List<int> GetIntList(ISaveObject saveObject, string key, List<int> listToFill);
        
        public abstract void SetStringList(ISaveObject saveObject, List<string> value, string key);
        /// <summary>
        /// Same contract: listToFill is cleared and refilled, or null is returned and the list is
        /// left untouched.
        /// </summary>
        public abstract List<string> GetStringList(ISaveObject saveObject, string key, List<string> listToFill);

        public abstract void SetFloatList(ISaveObject saveObject, List<float> value, string key);
        public abstract List<float> GetFloatList(ISaveObject saveObject, string key, List<float> listToFill);

        public abstract DateTime GetDateTime(ISaveObject saveObject, string key);
        public abstract void SetDateTime(ISaveObject saveObject, DateTime value, string key);

		/// <summary>
		/// Updates the last update time, unless the save object forbids it.
		/// </summary>
		public virtual void Save(ISaveObject saveObject, bool updateUpdateTime = true)
		{
			// Both the meta object and the caller must allow the timestamp change.
			if (!saveObject.MetaSaveObject.ForceNoChangeTimeSave && updateUpdateTime)
			{
				// Stored as UTC; GetDateTime parses it back with DateTimeStyles.None, so the
				// returned Kind is Unspecified.
				SetLastUpdateTime(saveObject, DateTime.UtcNow);
			}    
        }
    }
}
