namespace Elrevia.Data.Common {

	/// <summary>
	/// The server-side type of a RENVEREL parameter; the subtype members (st...) refine a type.
	/// Unknown is the default of a parameter that has no type yet.
	/// </summary>
	public enum RenverelType {
		Unknown = 0,
		String,
		Guid,
		Boolean,
		Int16,
		Int32,
		Int64,
		Decimal,
		Float,
		Double,
		DateTime,
		Date,
		Time,
		Blob,
		VarBinary,
		VarBinary_Image,
		VarBinary_Text,
		stFixed,
		stHBlob,
		stHClob
	}
}
