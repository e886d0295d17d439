/*
 * Turns domain objects into string ids and back. An object with a DefaultId gets a persistent
 * form: "classId:key" for an integer key, or "classId:C:" followed by the SOAP XML of any other
 * key. An object without one gets a session form, made of a Guid created per instance and an index
 * into the locators list, which only that instance can resolve. ObjectForId parses either form and
 * looks the object up in the cache. If it is not loaded, the object is fetched through the
 * persistence handler. The string "<null>" stands for a null locator in both directions.
 */
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System;
	using System.IO;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using System.Collections;
	using System.Runtime.Serialization.Formatters;
	using System.Runtime.Serialization.Formatters.Soap;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.CoreGate;
	using Elrevia.Eco.Internal.Units;

	// ExternalIDService
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystem")]
	public sealed class TBoldExternalIdServiceImpl : TBoldSystemExtension, IExternalIdService
	{
		
		/// <summary>
		/// Locators handed out under session ids. The number in such an id is the list index, and
		/// entries are only appended, so earlier indexes stay valid.
		/// </summary>
		private System.Collections.ArrayList locators;
		/// <summary>
		/// New for each instance, so ObjectForId rejects session ids made by another instance.
		/// </summary>
		private Guid ecoSpaceGuid;
		
		public TBoldExternalIdServiceImpl(TBoldSystem BoldSystem) : 
				base(BoldSystem)
		{
			ecoSpaceGuid = System.Guid.NewGuid();
			locators = new System.Collections.ArrayList();
		}
		
		public string IdForObject(IObject obj)
		{
			string Result;
			IDefaultCacheLocatorInternal locator;
			ObjectId objectId;
			SoapFormatter formatter;
			MemoryStream stream;
			StreamReader reader;
			int classId;
			int compositeClassId;
			locator = (IDefaultCacheLocatorInternal)(BoldSystem.ObjectRepresentationProvider.LocatorForIObject(obj));
			if ((locator == null))
			{
				Result = "<null>";
				return Result;
			}
			objectId = TLocatorHelper.GetBoldObjectId(locator);
			if (((objectId) 
						is DefaultId))
			{
				if (((objectId.Key) 
							is Int32))
				{
					classId = objectId.ClassId;
					// For example, class id 5 with key 42 gives "5:42".
					Result = (classId.ToString() + (":" + ((Int32)objectId.Key).ToString()));
				}
				else
				{
					formatter = new SoapFormatter();
					stream = new MemoryStream();
					// Writing uses the Full filter level. Reading narrows the accepted types
					// through KeyTypeBinder.
					formatter.FilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Full;
					formatter.TypeFormat = System.Runtime.Serialization.Formatters.FormatterTypeStyle.XsdString;
					formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
					formatter.Serialize(stream, objectId.Key);
					stream.Seek(0, System.IO.SeekOrigin.Begin);
					reader = new StreamReader(stream);
					compositeClassId = objectId.ClassId;
					Result = (compositeClassId.ToString() + (":C:" + reader.ReadToEnd()));
				}
			}
			else
			{
				// The count is taken before the add, so it equals the index the locator lands at.
				// With three locators stored, the id ends in ":3". Asking twice for the same
				// object stores it twice, under two ids.
				Result = (ecoSpaceGuid.ToString() + (":" + locators.Count.ToString()));
				locators.Add(locator);
			}
			return Result;
		}
		
		public IObject ObjectForId(string id)
		{
			SoapFormatter formatter;
			MemoryStream stream;
			ObjectId objectId;
			StreamWriter writer;
			IObject Result;
			string[] parts;
			char[] separators;
			int partCount;
			parts = new string[3];
			
			if ((id.CompareTo("<null>") == 0))
			{
				Result = null;
				return Result;
			}
			separators = new char[1];
			separators[0] = ':';
			// The split stops at three parts, so XML after "C:" keeps any colons it holds. Parts
			// that are absent stay null in parts.
			string[] splitParts = id.Split(separators, 3);
			int copyCount = 3;
			partCount = splitParts.Length;
			if ((partCount < 3))
			{
				copyCount = partCount;
			}
			System.Array.Copy(splitParts, parts, copyCount);
			if ((parts[1] == "C"))
			{
				formatter = new SoapFormatter();
				stream = new MemoryStream();
				writer = new StreamWriter(stream);
				formatter.FilterLevel = System.Runtime.Serialization.Formatters.TypeFilterLevel.Low;
				formatter.Binder = new KeyTypeBinder();
				formatter.TypeFormat = System.Runtime.Serialization.Formatters.FormatterTypeStyle.XsdString;
				formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
				writer.Write(parts[2]);
				writer.Flush();
				stream.Seek(0, System.IO.SeekOrigin.Begin);
				object value = formatter.Deserialize(stream);
				// The class id is the first part, in the order IdForObject writes it.
				objectId = new DefaultId(value, int.Parse(parts[0]));
				Result = BoldSystem.objectRepresentationProvider.IObjectForLocator(BoldSystem.AsIEcoCacheSpace.GetLocatorById(objectId));
				// Not in memory: ensure a locator exists for the id, fetch it from persistence,
				// then map it again.
				if ((Result == null))
				{
					Locator locator = BoldSystem.AsIEcoCacheSpace.GetEnsuredLocatorById(objectId);
					BoldSystem.SystemPersistenceHandler.Fetch(locator);
					Result = BoldSystem.objectRepresentationProvider.IObjectForLocator(locator);
				}
			}
			else
			{
				// The length tells the forms apart. A non-negative class id printed by IdForObject
				// has at most ten digits, while a Guid's default string has 36 characters.
				if ((((parts[0] != null) ? parts[0].Length : 0) <= 10))
				{
					objectId = new DefaultId(int.Parse(parts[1]), int.Parse(parts[0]));
					Result = BoldSystem.objectRepresentationProvider.IObjectForLocator(BoldSystem.AsIEcoCacheSpace.GetLocatorById(objectId));
					if ((Result == null))
					{
						Locator locator = BoldSystem.AsIEcoCacheSpace.GetEnsuredLocatorById(objectId);
						BoldSystem.SystemPersistenceHandler.Fetch(locator);
						Result = BoldSystem.objectRepresentationProvider.IObjectForLocator(locator);
					}
				}
				else
				{
					Guid spaceGuid = new System.Guid(parts[0]);
					if ((spaceGuid.Equals(ecoSpaceGuid) == false))
					{
						throw new ArgumentException(BORepresentationConst.sInternalIDFromOtherEcoSpace);
					}
					else
					{
						// The second part is parsed back into the index of the locators list.
						Result = BoldSystem.objectRepresentationProvider.IObjectForLocator(((Locator)(locators[int.Parse(parts[1])])));
					}
				}
			}
			return Result;
		}
		
		/// <summary>
		/// Limits deserialized key types to primitives, string, enums, Guid, DateTime, TimeSpan,
		/// Decimal, arrays of these, and object arrays. Any other type, or a name that does not
		/// resolve, throws SerializationException.
		/// </summary>
		private sealed class KeyTypeBinder : System.Runtime.Serialization.SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				Type elementType = ((type != null) && type.IsArray) ? type.GetElementType() : type;
				if ((elementType == null) || !(elementType.IsPrimitive || (elementType == typeof(string)) || elementType.IsEnum || (elementType == typeof(Guid)) || (elementType == typeof(DateTime)) || (elementType == typeof(TimeSpan)) || (elementType == typeof(Decimal)) || (type.IsArray && (elementType == typeof(object)))))
				{
					throw new System.Runtime.Serialization.SerializationException(typeName);
				}
				return type;
			}
		}
		
		static TBoldExternalIdServiceImpl()
		{
			// Makes BoldSystem's type initializer run before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystem).TypeHandle);
		}
	}
}
