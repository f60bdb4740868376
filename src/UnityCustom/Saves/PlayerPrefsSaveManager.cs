/*
 * Caches values stored in Unity's PlayerPrefs, addressed by index into three key lists for
 * strings, floats and ints. Each getter reads PlayerPrefs only while the cached slot still holds
 * its "not read yet" marker. Each setter writes through to PlayerPrefs and saves when the new
 * value differs from the cache. Init fills the caches with those markers, and the accessors call
 * it lazily.
 */
using UnityEngine;

namespace UnityCustom.Saves
{
	public class PlayerPrefsSaveManager : MonoBehaviour
	{
		public const string NULL_STRING = "";
		/// <summary>
		/// Markers for a slot not read yet; the string cache uses the empty string instead. A
		/// stored value equal to int.MinValue or float.MinValue is read again on every get.
		/// </summary>
		public const int NULL_INT = int.MinValue; 
		public const float NULL_FLOAT = float.MinValue;  

		public string[] m_stringKeys;
		public string[] m_floatKeys;
		public string[] m_intKeys;

		protected string[] m_stringCachedValues;
		protected float[] m_floatCachedValues;
		protected int[] m_intCachedValues;

		protected void OnDestroyCommon()
		{
			m_stringKeys = null;
			m_floatKeys = null;
			m_intKeys = null;
		}

		void OnDestroy()
		{
			OnDestroyCommon();
		}

		public void Init()
		{
			if (m_stringKeys.Length != 0)
			{
				m_stringCachedValues = new string[m_stringKeys.Length];
				for (int i = 0; i < m_stringCachedValues.Length; ++i)
					m_stringCachedValues[i] = string.Empty;
			}
			if (m_intKeys.Length != 0)
			{
				m_intCachedValues = new int[m_intKeys.Length];
				for (int i = 0; i < m_intCachedValues.Length; ++i)
					m_intCachedValues[i] = NULL_INT;
			}
			if (m_floatKeys.Length != 0)
			{
				m_floatCachedValues = new float[m_floatKeys.Length];
				for (int i = 0; i < m_floatCachedValues.Length; ++i)
					m_floatCachedValues[i] = NULL_FLOAT;
			}
		}

		// FLOAT CALLS
		public float GetFloat(int floatIdx)
		{
			if (m_floatCachedValues == null)
				Init();

			// The first read of a slot loads it from PlayerPrefs. PlayerPrefs returns 0 when the
			// key is absent, and that 0 is then cached.
			if (m_floatCachedValues[floatIdx] == NULL_FLOAT)
				m_floatCachedValues[floatIdx] = PlayerPrefs.GetFloat(m_floatKeys[floatIdx]);

			return m_floatCachedValues[floatIdx];
		}

		public bool SetFloat(int floatIdx, float newValue)
		{
			if (m_floatCachedValues == null)
				Init();

			if (m_floatCachedValues[floatIdx] != newValue)
			{
				m_floatCachedValues[floatIdx] = newValue;
				PlayerPrefs.SetFloat(m_floatKeys[floatIdx], newValue);
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}

		// INT CALLS
		public int GetInt(int intIdx)
		{
			if (m_intCachedValues == null)
				Init();

			if (m_intCachedValues[intIdx] == NULL_INT)
				m_intCachedValues[intIdx] = PlayerPrefs.GetInt(m_intKeys[intIdx]);

			return m_intCachedValues[intIdx];
		}

		public int GetInt(int intIdx, int defaultValue)
		{
			if (m_intCachedValues == null)
				Init();

			// defaultValue only matters on the first read; once a value is cached, later calls
			// return it whatever default they pass.
			if (m_intCachedValues[intIdx] == NULL_INT)
				m_intCachedValues[intIdx] = PlayerPrefs.GetInt(m_intKeys[intIdx], defaultValue);

			return m_intCachedValues[intIdx];
		}

		public bool SetInt(int intIdx, int newValue)
		{
			if (m_intCachedValues == null)
				Init();

			if (m_intCachedValues[intIdx] != newValue)
			{
				m_intCachedValues[intIdx] = newValue;
				PlayerPrefs.SetInt(m_intKeys[intIdx], newValue);
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}

		// STRING CALLS
		public string GetString(int stringIdx)
		{
			if (m_stringCachedValues == null)
				Init();

			// An empty stored string leaves the slot empty, so it is read from PlayerPrefs again
			// each time.
			if (m_stringCachedValues[stringIdx] == string.Empty)
				m_stringCachedValues[stringIdx] = PlayerPrefs.GetString(m_stringKeys[stringIdx]);

			return m_stringCachedValues[stringIdx];
		}

		public bool SetString(int stringIdx, string newValue)
		{
			if (m_stringCachedValues == null)
				Init();

			// Unlike SetInt and SetFloat, this loads the stored value first, so writing the value
			// already in PlayerPrefs counts as no change and does not save.
			if (m_stringCachedValues[stringIdx] == string.Empty)
				m_stringCachedValues[stringIdx] = PlayerPrefs.GetString(m_stringKeys[stringIdx]);

			if (m_stringCachedValues[stringIdx] != newValue)
			{
				m_stringCachedValues[stringIdx] = newValue;
				PlayerPrefs.SetString(m_stringKeys[stringIdx], newValue);
				PlayerPrefs.Save();
				return true;
			}
			return false;
		}
	}
}
