/*
 * Holds the TBoldSystem given at construction and exposes it read-only through BoldSystem, hidden
 * from design-time property browsers.
 */
using System.ComponentModel;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {
	[TUnitName("Elrevia.Eco.Internal.BoldSystem")]
	public class TBoldSystemExtension {
		private TBoldSystem targetSystem;

		public TBoldSystemExtension(TBoldSystem System) {
			targetSystem = System;
		}

		[Browsable(false)]
		public TBoldSystem BoldSystem {
			get { return targetSystem; }
		}
	}
}
