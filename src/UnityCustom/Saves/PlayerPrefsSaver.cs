/*
 * Stores every field of a save object in Unity PlayerPrefs, under the field key followed by a
 * suffix built from the object's indexes. Scalars go to the matching PlayerPrefs setters.
 * Collections and dates are turned into strings: '/' separates arrays or dictionary entries, and
 * ';' separates the elements inside them. Fetch succeeds at once because the data is already
 * local. Save stamps the update time, flushes PlayerPrefs and notifies the save object
 * synchronously. Serialization and key building share one reusable StringBuilder, so a string must
 * be taken out of it before the next key is built.
 */
using UnityEngine;

using System;
using System.Text;
using System.Globalization;
using System.Collections.Generic;
using UnityCustom.Localization;

namespace UnityCustom.Saves
{
    /// <summary>
    /// Class allowing to load and set member varibles of an ISaveObject.
    /// Used to locally load data.
    /// 
    /// 
    /// </summary>
    public class PlayerPrefsSaver : ISaver
    {
        /// <summary>
        /// Field key for the last update time; it gets the index suffix like any other key.
        /// </summary>
        private const string C_UPDATE_TIME_KEY = "updatedAt";
        /// <summary>
        /// Separates the arrays in a list of arrays, the entries of a dictionary, and the index
        /// parts of a complete key.
        /// </summary>
        private const char C_ARRAYS_SEPARATOR = '/';

        /// <summary>
        /// Separates the elements inside one array, a dictionary key from its value, and the items
        /// of a flat list. It is kept as an array so Split can take StringSplitOptions.
        /// </summary>
        private static readonly char[] C_ARRAY_ELEMENTS_SEPARATOR = new char[] { ';' };
        /// <summary>
        /// Created on first use and reused by every call on this saver instance.
        /// </summary>
        private StringBuilder m_stringBuilder = null;

        public StringBuilder SaverStringBuilder
        {
            // Clears the builder on every access. Anything a caller has appended is lost as soon
            // as another call reads this property, and GetCompleteKey reads it whenever a key
            // suffix is still empty.
            get
            {
                if (m_stringBuilder == null)
                {
                    m_stringBuilder = new StringBuilder(100);
                }
                m_stringBuilder.Clear();
                return m_stringBuilder;
            }
        }

        // ========================================= PUBLIC METHODS ======================================== //
        public override void OnPreSave(ISaveObject saveObject)
        {
            // do nothing, PlayerPrefs saver is already containing the saveObject's data
        }

		/// <summary>
		/// Specific Save call.
        /// Saves the data and flags the save object as saved.
		/// </summary>
		/// <param name="saveObject">Save object.</param>
		public override void Save(ISaveObject saveObject, bool updateUpdateTime = true)
        {
            // The base stamps the update time first, so that key is written before the flush below
            // makes it persistent.
            base.Save(saveObject, updateUpdateTime);

            PlayerPrefs.Save();

            // Runs before Save returns. ISaveObject.OnDataSaved fires its update delegate only
            // when this saver is the object's main saver.
            saveObject.OnDataSaved(this, null, true);
        }

        public override void Fetch(ISaveObject saveObject, object additionalData, Action<ISaver, bool, object> onDataFetched)
        {
            // The callback runs synchronously, before Fetch returns, and always reports success.
            onDataFetched(this, true, additionalData);
        }

        public override bool CanDataBeRetrieved(ISaveObject saveObject)
        {
            // Always authorized
            return true;
        }

        #region Date Getters / Setters
        public override DateTime GetLastUpdateTime(ISaveObject saveObject)
        {
            // GetCompleteKey is applied here and again inside GetDateTime, so the stored key
            // carries the suffix twice. For a suffix of "/3" the key is "updatedAt/3/3".
            // SetLastUpdateTime does the same, so reads and writes match. A time that was never
            // saved reads as DateTime.MinValue.
            DateTime updateTime = GetDateTime(saveObject, GetCompleteKey(saveObject, C_UPDATE_TIME_KEY));
            return updateTime;
        }

        public override void SetLastUpdateTime(ISaveObject saveObject, DateTime dateTime)
        {
            SetDateTime(saveObject, dateTime, GetCompleteKey(saveObject, C_UPDATE_TIME_KEY));
        }
        #endregion

        #region Simple & array getters & setters

        public override void SetInt(ISaveObject saveObject, int value, string key)
        {
            PlayerPrefs.SetInt(GetCompleteKey(saveObject, key), value);
        }
        public override int GetInt(ISaveObject saveObject, string key, int defaultValue = 0)
        {
            return PlayerPrefs.GetInt(GetCompleteKey(saveObject, key), defaultValue);
        }

        public override void SetFloat(ISaveObject saveObject, float value, string key)
        {
            PlayerPrefs.SetFloat(GetCompleteKey(saveObject, key), value);
        }
        public override float GetFloat(ISaveObject saveObject, string key, float defaultValue = 0)
        {
            return PlayerPrefs.GetFloat(GetCompleteKey(saveObject, key), defaultValue);
        }

        public override void SetString(ISaveObject saveObject, string value, string key)
        {
            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), value);
        }
        public override string GetString(ISaveObject saveObject, string key, string defaultValue = "")
        {
            string value = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), defaultValue);
            return value;
        }

        public override void SetBool(ISaveObject saveObject, bool value, string key)
        {
            // Stored as 1 or 0. GetBool treats any non-zero value as true and turns its default
            // into 1 or 0 for a missing key.
            PlayerPrefs.SetInt(GetCompleteKey(saveObject, key), value ? 1 : 0);
        }
        public override bool GetBool(ISaveObject saveObject, string key, bool defaultValue = false)
        {
            return PlayerPrefs.GetInt(GetCompleteKey(saveObject, key), defaultValue ? 1 : 0) != 0;
        }

        /// <summary>
        /// Writes [[1,2],[3]] as "1;2/3". A null or empty list writes "", and an empty inner array
        /// leaves nothing between two slashes, e.g. [[1],[],[2]] gives "1//2".
        /// </summary>
        public override void SetListOfIntArrays(ISaveObject saveObject, List<int[]> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                for (int i = 0, cnt = value.Count; i < cnt; ++i)
                {
                    if (i != 0)
                    {
                        stringBuilder.Append(C_ARRAYS_SEPARATOR);
                    }

                    for (int index = 0, indexCnt = value[i].Length; index < indexCnt; ++index)
                    {
                        if (index != 0)
                        {
                            stringBuilder.Append(C_ARRAY_ELEMENTS_SEPARATOR);
                        }
                        stringBuilder.Append(value[i][index]);
                    }
                }
            }

            // The text must be taken out before GetCompleteKey runs, because that call can clear
            // the shared builder.
            string valueString = stringBuilder.ToString();
            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override List<int[]> GetListOfIntArrays(ISaveObject saveObject, string key, List<int[]> listToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);

            // An empty stored string returns null, not an empty list. A saved empty list and a
            // missing key therefore read back the same way.
            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }


            string[] arraysValues = rowValue.Split(C_ARRAYS_SEPARATOR);
            int valueslenght = arraysValues.Length;
            if (listToFill == null)
            {
                listToFill = new List<int[]>(valueslenght);
            }
            else
            {
                // A list passed in is cleared and refilled, and the same instance is returned.
                listToFill.Clear();
            }

            for (int i = 0; i < valueslenght; ++i)
            {
                // Empty pieces are dropped, so "1;;2" gives [1,2] and an empty piece between
                // slashes gives an empty array. An element that does not parse keeps 0 in its
                // slot: "1;x" gives [1,0].
                string[] elementsString = arraysValues[i].Split(C_ARRAY_ELEMENTS_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);

                int elementsCnt = elementsString.Length;
				int[] elements = new int[elementsCnt];

				for (int elementIndex = 0; elementIndex < elementsCnt; ++elementIndex)
                {
                    int indexValue;
                    if (int.TryParse(elementsString[elementIndex], out indexValue))
                    {
                        elements[elementIndex] = indexValue;
                    }
                }

                listToFill.Add(elements);
            }
			
			return listToFill;
        }


        /// <summary>
        /// Writes entries in the dictionary's enumeration order, e.g. {a:1, b:2} as "a;1/b;2".
        /// </summary>
        public override void SetDictionnaryStringInt(ISaveObject saveObject, IDictionary<string, int> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                int index = 0;
                foreach (KeyValuePair<string, int> keyAndValue in value)
                {
                    if (index != 0)
                    {
                        stringBuilder.Append(C_ARRAYS_SEPARATOR);
                    }

                    stringBuilder.Append(keyAndValue.Key).Append(C_ARRAY_ELEMENTS_SEPARATOR).Append(keyAndValue.Value);
                    index++;
                }
            }

            string valueString = stringBuilder.ToString();

            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override IDictionary<string, int> GetDictionnayStringInt(ISaveObject saveObject, string key, IDictionary<string, int> dictionnaryToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);

            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }

            
            // Each piece between slashes is one key;value entry and is parsed on its own.
            string[] keysValues = rowValue.Split(C_ARRAYS_SEPARATOR);
            int valuesLength = keysValues.Length;

            if (dictionnaryToFill == null)
            {
                dictionnaryToFill = new Dictionary<string, int>(valuesLength);
            }
            else
            {          
                // A dictionary passed in is cleared before filling, and the same instance is
                // returned.
                dictionnaryToFill.Clear();
            }



            for (int i = 0; i < valuesLength; ++i)
            {
                // An entry without ';' yields one part and is skipped.
                string[] value = keysValues[i].Split(C_ARRAY_ELEMENTS_SEPARATOR);
                int parsedValue;
                if (value.Length > 1 && int.TryParse(value[1], out parsedValue))
                {
                    dictionnaryToFill.Add(value[0], parsedValue);
                }
            }

            return dictionnaryToFill;
        }

        /// <summary>
        /// Same layout as the string-to-int form, e.g. {3:0.5, 7:1.25} as "3;0.5/7;1.25". Both
        /// numbers are appended as plain text.
        /// </summary>
        public override void SetDictionnaryIntFloat(ISaveObject saveObject, IDictionary<int, float> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                int index = 0;
                foreach (KeyValuePair<int, float> keyAndValue in value)
                {
                    if (index != 0)
                    {
                        stringBuilder.Append(C_ARRAYS_SEPARATOR);
                    }

                    stringBuilder.Append(keyAndValue.Key).Append(C_ARRAY_ELEMENTS_SEPARATOR).Append(keyAndValue.Value);
                    index++;
                }
            }

            string valueString = stringBuilder.ToString();
            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override IDictionary<int, float> GetDictionnayIntFloat(ISaveObject saveObject, string key, IDictionary<int, float> dictionnaryToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);

            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }

            string[] keysValues = rowValue.Split(C_ARRAYS_SEPARATOR);
            int valuesLength = keysValues.Length;

            if (dictionnaryToFill == null)
            {
                dictionnaryToFill = new Dictionary<int, float>(valuesLength);
            }
            else
            {
                dictionnaryToFill.Clear();
            }

            for (int i = 0; i < valuesLength; ++i)
            {
                string[] value = keysValues[i].Split(C_ARRAY_ELEMENTS_SEPARATOR);
                int parsedKey;
                float parsedValue;
                // Entries whose key or value does not parse are left out of the result.
                if (int.TryParse(value[0], out parsedKey) && float.TryParse(value[1], out parsedValue))
                {
                    dictionnaryToFill.Add(parsedKey, parsedValue);
                }
            }
          

            return dictionnaryToFill;
        }

        /// <summary>
        /// Writes [1,2,3] as "1;2;3". A null or empty list writes "", which GetIntList reads back
        /// as null.
        /// </summary>
        public override void SetIntList(ISaveObject saveObject, List<int> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                for (int i = 0, cnt = value.Count; i < cnt; ++i)
                {
                    if (i != 0)
                    {
                        stringBuilder.Append(C_ARRAY_ELEMENTS_SEPARATOR);
                    }
                    stringBuilder.Append(value[i]);
                }
            }
            string valueString = stringBuilder.ToString();

            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override List<int> GetIntList(ISaveObject saveObject, string key, List<int> listToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);
            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }
          
            string[] values = rowValue.Split(C_ARRAY_ELEMENTS_SEPARATOR);
            int valuesLength = values.Length;
            if (listToFill == null)
            {
                listToFill = new List<int>(valuesLength);
            }
            else
            {
                listToFill.Clear();
            }

            for (int i = 0; i < valuesLength; ++i)
            {
                int value;
                // Items that do not parse are skipped, so "1;x;3" reads as [1,3] and the list can
                // be shorter than what was saved.
                if (int.TryParse(values[i], out value))
                {
                    listToFill.Add(value);
                }
            }

            return listToFill;
        }

        /// <summary>
        /// Strings are written as they are, joined by ';'.
        /// </summary>
        public override void SetStringList(ISaveObject saveObject, List<string> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                for (int i = 0, cnt = value.Count; i < cnt; ++i)
                {
                    if (i != 0)
                    {
                        stringBuilder.Append(C_ARRAY_ELEMENTS_SEPARATOR);
                    }
                    stringBuilder.Append(value[i]);
                }
            }
            string valueString = stringBuilder.ToString();

            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override List<string> GetStringList(ISaveObject saveObject, string key, List<string> listToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);
            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }
         
            string[] values = rowValue.Split(C_ARRAY_ELEMENTS_SEPARATOR);
            int valuesLength = values.Length;
            if (listToFill == null)
            {
                listToFill = new List<string>(valuesLength);
            }
            else
            {
                listToFill.Clear();
            }

            for (int i = 0; i < valuesLength; ++i)
            {
                // Every piece is kept, including empty ones. "a;;b" reads back as three items, the
                // middle one "".
                listToFill.Add(values[i]);
            }

            return listToFill;
        }

        public override void SetFloatList(ISaveObject saveObject, List<float> value, string key)
        {
            StringBuilder stringBuilder = SaverStringBuilder;

            if (value != null)
            {
                for (int i = 0, cnt = value.Count; i < cnt; ++i)
                {
                    if (i != 0)
                    {
                        stringBuilder.Append(C_ARRAY_ELEMENTS_SEPARATOR);
                    }
                    stringBuilder.Append(value[i]);
                }
            }
            string valueString = stringBuilder.ToString();

            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }

        public override List<float> GetFloatList(ISaveObject saveObject, string key, List<float> listToFill)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);

            if (string.IsNullOrEmpty(rowValue))
            {
                return null; // nothing to load
            }

            string[] values = rowValue.Split(C_ARRAY_ELEMENTS_SEPARATOR);
            int valuesLength = values.Length;
            if (listToFill == null)
            {
                listToFill = new List<float>(valuesLength);
            }
            else
            {
                listToFill.Clear();
            }

            for (int i = 0; i < valuesLength; ++i)
            {
                float value;
                // Items that do not parse are skipped, as in GetIntList, so the list can be
                // shorter than the one saved.
                if (float.TryParse(values[i], out value))
                {
                    listToFill.Add(value);
                }
            }
            return listToFill;

        }


        public override DateTime GetDateTime(ISaveObject saveObject, string key)
        {
            string rowValue = PlayerPrefs.GetString(GetCompleteKey(saveObject, key), string.Empty);
            DateTime value;
            // Parsed with the invariant culture to match SetDateTime. A missing or unreadable
            // value gives DateTime.MinValue.
            if (DateTime.TryParse(rowValue, CultureInfo.InvariantCulture, DateTimeStyles.None, out value))
            {
                return value;
            }
            return DateTime.MinValue;
        }

        public override void SetDateTime(ISaveObject saveObject, DateTime value, string key)
        {
            // The invariant general format is "MM/dd/yyyy HH:mm:ss". Fractional seconds and the
            // DateTimeKind are not stored.
            string valueString = value.ToString(CultureInfo.InvariantCulture);
            PlayerPrefs.SetString(GetCompleteKey(saveObject, key), valueString);
        }
        #endregion

        /// <summary>
        /// Appends the save object's index suffix to the key. Each index adds '/' and its appended
        /// data, so indexes 3 and "abc" turn "score" into "score/3/abc". The suffix is built once
        /// and cached on the save object.
        /// </summary>
        private string GetCompleteKey(ISaveObject saveObject, string key)
        {
            if (string.IsNullOrEmpty(saveObject.m_indexesKeyPart))
            {
                StringBuilder saverStringBuilder = SaverStringBuilder;

                // Pour le moment non efficace car indépendant de l'appel de sauvegarde
                ISaveObjectIndex[] indexes = saveObject.Indexes;
                if (indexes != null)
                {
                    for (int i = 0, cnt = indexes.Length; i < cnt; ++i)
                    {
                        saverStringBuilder.Append(C_ARRAYS_SEPARATOR);
                        indexes[i].AppendData(saverStringBuilder);
                    }
                }
                // With no indexes the suffix is "", so the empty check stays true and the suffix
                // is rebuilt (still empty) on every call.
                saveObject.m_indexesKeyPart = saverStringBuilder.ToString(); // Cache (clé de *cette* saveObject pour des index ex 01)
            }

            return key + saveObject.m_indexesKeyPart;
        }
	}
}
