using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Meta save object asset.
	/// </summary>
	public abstract class IMetaSaveObject : ScriptableObject
	{
		/// <summary>
		/// The indexes data cache.
		/// </summary>
		protected static List<object> s_indexesDataCache;
		/// <summary>
		/// The name of the meta object.
		/// </summary>
		[SerializeField]
		[Header("General")]
		private string m_metaObjectName;
		
		/// <summary>
		/// The indexes.
		/// </summary>
		[SerializeField]
		private MetaSaveObjectIndex[] m_indexes;
		
		/// <summary>
		/// The save destination.
		/// </summary>
		[Header("Save destinations")]
		[SerializeField]
		private IGameSavesManager.SaveDestination m_mainSaveDestination;
		
		/// <summary>
		/// If true, the object saves on/fetchs from it's own cache.
		/// </summary>
		[SerializeField]
		private bool m_useSpecificCache;
		
		/// <summary>
		/// The cache save destination.
		/// </summary>
		[SerializeField]
		private IGameSavesManager.SaveDestination m_cacheSaveDestination;
		
		/// <summary>
		/// The force not to change the time on each change of the object.
		/// </summary>
		[Header("Save object data")]
		[SerializeField]
		private bool m_forceNoChangeTimeSave;
		
		/// <summary>
		/// The main saver.
		/// </summary>
		[NonSerialized]
		private ISaver m_mainSaver;

		/// <summary>
		/// The cache saver.
		/// </summary>
		[NonSerialized]
		private ISaver m_cacheSaver;

		/// <summary>
		/// The save object init max instances number.
		/// </summary>
		[SerializeField]
		protected int m_initMaxInstances = 1;
		
		/// <summary>
		/// Creates a save object, given a list of indexes values to fetch the object.
		/// </summary>
		/// <returns>The save object.</returns>
		/// <param name="indexesData">Indexes data.</param>
		public abstract ISaveObject CreateSaveObject(List<object> indexesData);
		
		/// <summary>
		/// Gets the indexes data cache.
		/// </summary>
		/// <value>The indexes data cache.</value>
		public static List<object> IndexesDataCache
		{
			// The list is shared and cleared on every get. Any list taken from a previous get is
			// emptied by the next one, so callers must use it at once.
			get
			{
				// Init cache
				if(s_indexesDataCache == null)
				{
					s_indexesDataCache = new List<object>();
				}
				// Else clear cache
				else
				{
					s_indexesDataCache.Clear ();
				}
				return s_indexesDataCache;
			}
		}

		/// <summary>
		/// Init this meta save object instance
		/// </summary>
		/// <param name="gameSavesManager">Game saves manager</param>
		public void Init(IGameSavesManager gameSavesManager)
		{
			// This throws KeyNotFoundException if the destination has no saver registered in the
			// manager.
			m_mainSaver = gameSavesManager.SaverPerSaveDestination[m_mainSaveDestination];
			if(m_useSpecificCache)
			{
				// m_cacheSaver stays null unless a specific cache is used.
				m_cacheSaver = gameSavesManager.SaverPerSaveDestination[m_cacheSaveDestination];
			}
		}

		/// <summary>
		/// Gets the main save destination.
		/// </summary>
		/// <value>The main save destination.</value>
		public IGameSavesManager.SaveDestination MainSaveDestination { get { return m_mainSaveDestination; } }
		
		/// <summary>
		/// Gets the main saver.
		/// </summary>
		/// <value>The main saver.</value>
		public ISaver MainSaver { get { return m_mainSaver; } }
		
		/// <summary>
		/// Gets the name of the meta object.
		/// </summary>
		/// <value>The name of the meta object.</value>
		public string MetaObjectName { get { return m_metaObjectName; } }

		/// <summary>
		/// Gets the indexes.
		/// </summary>
		/// <value>The indexes.</value>
		public MetaSaveObjectIndex[] Indexes { get { return m_indexes; } }

		/// <summary>
		/// Gets the indexes cnt.
		/// </summary>
		/// <value>The indexes cnt.</value>
		public int IndexesCnt { get { return m_indexes.Length; } }

		/// <summary>
		/// Gets the main index.
		/// </summary>
		/// <value>The main index.</value>
		public MetaSaveObjectIndex MainIndex { get { return m_indexes[0]; } }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="UnityCustom.Saves.IMetaSaveObject"/> use a specific cache.
		/// </summary>
		/// <value><c>true</c> if use specific cache; otherwise, <c>false</c>.</value>
		public bool UseSpecificCache { get { return m_useSpecificCache; } set { m_useSpecificCache = value; } }

		/// <summary>
		/// Gets or sets the cache save destination.
		/// </summary>
		/// <value>The cache save destination.</value>
		public IGameSavesManager.SaveDestination CacheSaveDestination { get { return m_cacheSaveDestination; } set { m_cacheSaveDestination = value; } }

		/// <summary>
		/// Gets the cache saver.
		/// </summary>
		/// <value>The cache saver.</value>
		public ISaver CacheSaver { get { return m_cacheSaver; } }

		/// <summary>
		/// Gets a value indicating whether this <see cref="UnityCustom.Saves.IMetaSaveObject"/> force no time save.
		/// </summary>
		/// <value><c>true</c> if force no time save; otherwise, <c>false</c>.</value>
		public bool ForceNoChangeTimeSave { get { return m_forceNoChangeTimeSave; } }
	}

	/// <summary>
	/// Meta save object index.
	/// </summary>
	[Serializable]
	public class MetaSaveObjectIndex
	{
		/// <summary>
		/// Type of object index.
		/// </summary>
		public enum IndexType{ USER_ID, PARSE_USER, INT, STRING }

		/// <summary>
		/// The name of the index
		/// </summary>
		[SerializeField]
		private string m_indexName;
		
		/// <summary>
		/// The type of the index.
		/// </summary>
		[SerializeField]
		private IndexType m_indexType;

		/// <summary>
		/// Creates the index.
		/// </summary>
		/// <returns>The index.</returns>
		/// <param name="data">Data.</param>
		public ISaveObjectIndex CreateIndex(object data)
		{
			switch(m_indexType)
			{
				case IndexType.USER_ID:
					return new UserIdSaveObjectIndex(data);
				case IndexType.PARSE_USER:
					return new ParseUserSaveObjectIndex(data);
				case IndexType.INT:
					return new IntSaveObjectIndex(data);
				case IndexType.STRING:
					return new StringSaveObjectIndex(data);
			}
			// This is reached only for an IndexType value not listed above. The result is then
			// null.
			return null;
		}
		
		/// <summary>
		/// Gets the name of the index.
		/// </summary>
		/// <value>The name of the index.</value>
		public string IndexName { get { return m_indexName; } }
		
		/// <summary>
		/// Gets the index type.
		/// </summary>
		/// <value>The index type.</value>
		public IndexType IdxType { get { return m_indexType; } }
	}

	/// <summary>
	/// Meta save objects field.
	/// </summary>
	[Serializable]
	public class MetaSaveObjectsField
	{
		/// <summary>
		/// Type of meta save object field.
		/// </summary>
		public enum FieldType
		{
			INTEGER, 
			FLOAT, 
			STRING, 
			BOOL, 
			LIST_OF_INT_ARRAYS, 
			DICTIONNARY_STRING_TO_INT, 
			INT_LIST, 
			DATE_TIME, 
			STRING_LIST, 
			FLOAT_LIST, 
		}
		/// <summary>
		/// The name of the field, in the editor.
		/// </summary>
		[SerializeField] private string m_fieldEditorName;

		/// <summary>
		/// The key of the field.
		/// </summary>
		[SerializeField]
		[Header("Field settings")]
		private string m_fieldKey;
		
		/// <summary>
		/// The field type.
		/// </summary>
		[SerializeField]
		private FieldType m_fieldType;
		
		/// <summary>
		/// The default value stored as string and parsed lazily.
		/// </summary>
		[SerializeField]
		private string m_defaultValue;
		
		/// <summary>
		/// The parse value of the default value.
		/// </summary>
		[NonSerialized]
		private object m_parseDefaultValue;
		
		/// <summary>
		/// After lazy parse, told if the parse was actually made.
		/// </summary>
		[NonSerialized]
		private bool m_wasDefaultValueParsed;

		/// <summary>
		/// Gets the field key.
		/// </summary>
		/// <value>The field key.</value>
		public string FieldKey { get { return m_fieldKey; } }
		
		/// <summary>
		/// Gets the type of the object field.
		/// </summary>
		/// <value>The type of the object field.</value>
		public FieldType ObjectFieldType { get { return m_fieldType; } }

		/// <summary>
		/// Gets the default value.
		/// </summary>
		/// <value>The default value.</value>
		public object DefaultValue 
		{
			get
			{
				// The parse runs only once. A failed parse leaves null and is not retried.
				if(!m_wasDefaultValueParsed)
				{
					TryParseDefaultValue();
					m_wasDefaultValueParsed = true;
				}
				return m_parseDefaultValue;
			}
		}

		/// <summary>
		/// Tries to parse the default value in string which was set by the dev.
		/// WARNING: will work only for simple values (no list, no dictionnaries...)
		/// </summary>
		private void TryParseDefaultValue()
		{
			switch(m_fieldType)
			{
				case FieldType.STRING:
					m_parseDefaultValue = m_defaultValue;
					break;

				case FieldType.FLOAT:
					float floatRes = 0;
					// An unparsable value leaves the default null rather than 0.
					if(float.TryParse(m_defaultValue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out floatRes))
					{
						m_parseDefaultValue = floatRes;
					}
					break;
				
				case FieldType.INTEGER:
					int intRes = 0;
					if(int.TryParse(m_defaultValue, out intRes))
					{
						m_parseDefaultValue = intRes;
					}
					break;
				
				case FieldType.BOOL:
					bool boolRes = false;
					if(bool.TryParse(m_defaultValue, out boolRes))
					{
						m_parseDefaultValue = boolRes;
					}
					break;

				case FieldType.DATE_TIME:
					// The stored text is ignored for dates, and the default is always
					// DateTime.MinValue.
					m_parseDefaultValue = DateTime.MinValue;
					break;

				// Put the parse value to null for the other cases because can't parse containers
				default:
					// Lists and dictionaries have no default value and give null.
					m_parseDefaultValue = null;
					break;
			}
		}
	}
}
