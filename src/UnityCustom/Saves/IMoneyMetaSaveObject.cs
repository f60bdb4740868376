using UnityEngine;

namespace UnityCustom.Saves
{
	/// <summary>
	/// Money meta save object.
	/// </summary>
    public abstract class IMoneyMetaSaveObject : IMetaSaveObject
    {
		/// <summary>
		/// The weak money field.
		/// </summary>
		[SerializeField]
		protected MetaSaveObjectsField m_weakMoneyField;
		
		/// <summary>
		/// The strong money field.
		/// </summary>
		[SerializeField]
		protected MetaSaveObjectsField m_strongMoneyField;
		
		/// <summary>
		/// Gets the weak money field.
		/// </summary>
		/// <value>The weak money field.</value>
		public MetaSaveObjectsField WeakMoneyField { get { return m_weakMoneyField; } }
		
		/// <summary>
		/// Gets the strong money field.
		/// </summary>
		/// <value>The strong money field.</value>
		public MetaSaveObjectsField StrongMoneyField { get { return m_strongMoneyField; } }
    }
}
