// Stand-in for the engine's serialization (what sets an object's serialized fields when a scene,
// prefab or asset loads, and copies them when an object is instantiated). The host and the
// Resources loader set fields through it; the scripts never call it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class SerializedFields
	{
		private const BindingFlags Instance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		/// <summary>Sets a field (a private [SerializeField] one too) of the target, searching its base classes.</summary>
		public static void Set(object target, string fieldName, object value)
		{
			FieldInfo field = FindField(target.GetType(), fieldName);
			if (field == null)
				throw new MissingFieldException(target.GetType().FullName, fieldName);
			field.SetValue(target, value);
		}

		/// <summary>Reads a field (a private one too) of the target, searching its base classes.</summary>
		public static T Get<T>(object target, string fieldName)
		{
			FieldInfo field = FindField(target.GetType(), fieldName);
			if (field == null)
				throw new MissingFieldException(target.GetType().FullName, fieldName);
			return (T)field.GetValue(target);
		}

		internal static FieldInfo FindField(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Instance);
				if (f != null) return f;
			}
			return null;
		}

		/// <summary>Engine-side types (the stand-ins) keep their state in plain fields.</summary>
		internal static bool IsEngineType(Type type)
		{
			string ns = type.Namespace ?? "";
			return type.Assembly == typeof(Object).Assembly && (ns == "UnityEngine" || ns.StartsWith("UnityEngine.", StringComparison.Ordinal));
		}

		private static bool IsPlumbing(Type declaring)
		{
			return declaring == typeof(Object) || declaring == typeof(Component) || declaring == typeof(Behaviour)
				|| declaring == typeof(MonoBehaviour) || declaring == typeof(ScriptableObject) || declaring == typeof(GameObject);
		}

		/// <summary>The fields the engine saves and copies for an object of this type.</summary>
		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
			{
				if (IsPlumbing(t)) continue;
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Instance))
				{
					if (f.IsStatic || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (engine) { yield return f; continue; }
					if (f.IsInitOnly) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
					if (IsSerializableType(f.FieldType)) yield return f;
				}
			}
		}

		private static bool IsSerializableType(Type type)
		{
			if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
			if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableType(type.GetElementType());
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(type.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) return false;
			// The engine saves no framework collection but List (a Dictionary field is not saved).
			if (type.Assembly == typeof(object).Assembly && !type.IsPrimitive) return false;
			return type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false);
		}

		/// <summary>The engine never leaves a serialized field of a serializable class, array or list
		/// null: a fresh object gets an empty one, as the engine's serializer gives it.</summary>
		internal static void FillNulls(object target, int depth = 0)
		{
			if (depth > 7) return;
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				if (IsEngineType(f.DeclaringType) || f.FieldType.IsValueType || typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(string) || f.GetValue(target) != null)
					continue;
				Type type = f.FieldType;
				object value;
				if (type.IsArray)
					value = Array.CreateInstance(type.GetElementType(), 0);
				else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
					value = Activator.CreateInstance(type);
				else
				{
					value = NewInstance(type);
					FillNulls(value, depth + 1);
				}
				f.SetValue(target, value);
			}
		}

		// ---- Copy, as Instantiate does --------------------------------------------------------
		internal static void CopyFields(object source, object target, IDictionary<Object, Object> remap)
		{
			foreach (FieldInfo f in Fields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), remap, 0));
		}

		private static object CopyValue(object value, IDictionary<Object, Object> remap, int depth)
		{
			if (value == null) return null;
			Object obj = value as Object;
			if (obj != null)
			{
				Object mapped;
				return remap.TryGetValue(obj, out mapped) ? mapped : obj;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || value is decimal) return value;
			if (depth > 10) return null;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), remap, depth + 1), i);
				return copy;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, remap, depth + 1));
				return copy;
			}
			if (IsEngineType(type) && type.IsValueType) return value;
			if (type.IsValueType || type.IsDefined(typeof(SerializableAttribute), false))
			{
				object copy = NewInstance(type);
				CopyFields(value, copy, remap);
				return copy;
			}
			return value;
		}

		internal static object NewInstance(Type type)
		{
			if (type.IsValueType) return Activator.CreateInstance(type);
			ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return ctor != null ? ctor.Invoke(null) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
		}

		// ---- Load from the JSON form of the Resources assets -----------------------------------
		/// <summary>Sets the target's fields from a JSON object; a reference to another object is a
		/// string that the resolver turns into that object.</summary>
		internal static void Populate(object target, JObject data, Func<string, Type, Object> resolve)
		{
			Type type = target.GetType();
			foreach (JProperty property in data.Properties())
			{
				if (property.Name.StartsWith("$", StringComparison.Ordinal)) continue;
				FieldInfo field = FindField(type, property.Name);
				if (field != null)
				{
					field.SetValue(target, Convert(property.Value, field.FieldType, resolve));
					continue;
				}
				PropertyInfo settable = IsEngineType(type) ? type.GetProperty(property.Name) : null;
				if (settable != null && settable.CanWrite)
				{
					settable.SetValue(target, Convert(property.Value, settable.PropertyType, resolve));
					continue;
				}
				throw new MissingFieldException(type.FullName, property.Name);
			}
		}

		internal static object Convert(JToken token, Type type, Func<string, Type, Object> resolve)
		{
			if (token == null || token.Type == JTokenType.Null)
				return type.IsValueType ? Activator.CreateInstance(type) : null;
			if (typeof(Object).IsAssignableFrom(type))
				return resolve((string)token, type);
			if (type.IsEnum)
				return token.Type == JTokenType.String ? Enum.Parse(type, (string)token) : Enum.ToObject(type, (long)token);
			if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal))
				return token.ToObject(type);
			if (type.IsArray)
			{
				JArray items = (JArray)token;
				Array array = Array.CreateInstance(type.GetElementType(), items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(Convert(items[i], type.GetElementType(), resolve), i);
				return array;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(type);
				foreach (JToken item in (JArray)token)
					list.Add(Convert(item, type.GetGenericArguments()[0], resolve));
				return list;
			}
			JObject fields = (JObject)token;
			Type concrete = fields["$type"] != null ? FindType((string)fields["$type"]) : type;
			object value = NewInstance(concrete);
			if (!concrete.IsValueType) FillNulls(value);
			Populate(value, fields, resolve);
			return value;
		}

		internal static Type FindType(string name)
		{
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type t = assembly.GetType(name, false);
				if (t != null) return t;
			}
			throw new TypeLoadException("No type " + name);
		}
	}
}
