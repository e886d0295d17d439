/*
 * Provides what an OCL operation needs while it is evaluated: the type system, one IOclType for
 * each built-in scalar and list type, the variable factory, external id, OCL, extent and version
 * services, and helpers that create constants and variables. The MakeNew methods return void, so
 * their only output is the IOclValue node passed in, which receives the given CLR value. The GetAs
 * methods go the other way and read a node or element back as a CLR value. GetOclTypeFor connects
 * a UML classifier to the IOclType values the other members use.
 */
using System;
using Elrevia.Eco.ObjectRepresentation;
using Elrevia.Eco.Services;
using Elrevia.Eco.UmlRt;

namespace Elrevia.Eco.Ocl.Support
{
	/// <summary>
	/// Support services offered to OCL operations during evaluation.
	/// </summary>
	public interface IOclOperationSupport
	{
		IEcoTypeSystem Model { get; }
		IOclType BooleanType { get; }
		IOclType ByteType { get; }
		IOclType SByteType { get; }
		IOclType Int64Type { get; }
		IOclType Int16Type { get; }
		IOclType UInt16Type { get; }
		IOclType IntegerType { get; }
		IOclType RealType { get; }
		IOclType DecimalType { get; }
		IOclType TimeSpanType { get; }
		IOclType DateTimeType { get; }
		IOclType StringType { get; }
		IOclType ListType { get; }
		IOclType ObjectType { get; }
		IOclType TypeType { get; }
		IOclType AnyType { get; }
		IOclType EnumLiteralType { get; }
		IOclType NumericListType { get; }
		IOclType DecimalListType { get; }
		IOclType TimeSpanListType { get; }
		IOclType DateTimeListType { get; }
		IOclType StringListType { get; }
		IOclType ConstraintListType { get; }
		IOclType ObjectListType { get; }
		IVariableFactoryService VariableFactory { get; }
		IExternalIdService ExternalIdService { get; }
		IOclService OclService { get; }
		IExtentService ExtentService { get; }
		IVersionService VersionService { get; }
		IElement CreateNewConstant(IOclType type, object initialValue);
		IElement CreateNewVariable(IOclType type);
		IElement CreateNewSimpleVariable(ISimpleType type);
		void MakeNewNumeric(IOclValue node, double value);
		void MakeNewDecimal(IOclValue node, decimal value);
		void MakeNewTimeSpan(IOclValue node, TimeSpan value);
		void MakeNewDateTime(IOclValue node, DateTime value);
		void MakeNewBoolean(IOclValue node, bool value);
		void MakeNewInteger(IOclValue node, int value);
		void MakeNewInt64(IOclValue node, long value);
		void MakeNewString(IOclValue node, string value);
		bool GetAsBoolean(IOclValue node);
		int GetAsInteger(IOclValue node);
		long GetAsInt64(IOclValue Node);
		DateTime GetAsDateTime(IOclValue node);
		TimeSpan GetAsTimeSpan(IOclValue node);
		/// <summary>
		/// The IElement overloads of GetAsTimeSpan, GetAsNumeric and GetAsDecimal read an element
		/// directly, without first wrapping it in a node.
		/// </summary>
		TimeSpan GetAsTimeSpan(IElement element);
		double GetAsNumeric(IOclValue node);
		double GetAsNumeric(IElement element);
		decimal GetAsDecimal(IOclValue node);
		decimal GetAsDecimal(IElement element);
		string GetAsString(IOclValue node);
		IElementCollection GetAsList(IOclValue node);
		IClassifier GetAsType(IOclValue bode);
		/// <summary>
		/// Takes both a source node and a destination node, so the value is written into an
		/// existing node rather than returned.
		/// </summary>
		void TransferOrClone(IOclValue source, IOclValue dest);
		object ConvertElement(IOclType toType, IElement Element);
		IOclType GetOclTypeFor(IClassifier classifier);
	}
}
