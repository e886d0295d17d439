/*
 * Keeps per-object state in one uint word, used either as single flag bits or as multi-bit fields
 * selected by a mask and a shift. The two access styles share the same word. The static
 * constructor runs the BoldBase class constructor first.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using Elrevia.Delphi;

namespace Elrevia.Eco.Internal {
    [Elrevia.Delphi.TUnitNameAttribute("Elrevia.Eco.Internal.BoldBase")]
    public partial class TBoldFlaggedObject : object {
        /// <summary>
        /// Both the flag methods and the mask/shift methods read and write this one word, so flag
        /// bits must not overlap any field mask.
        /// </summary>
        internal uint flags;
        protected internal void SetInternalState(uint Mask, uint shift, uint value) {
            // First the mask bits are cleared, then the shifted value is ORed in. The value is not
            // masked, so it must fit inside Mask after shifting. For example, Mask 0x0C, shift 2
            // and value 3 turn flags 0x01 into (0x01 & ~0x0C) | 0x0C = 0x0D.
            flags = ((flags &  ~ Mask) | (value << (int) shift));
        }
        protected internal uint GetInternalState(uint Mask, uint shift) {
            uint result;
            // This reverses the setter: with flags 0x0D, Mask 0x0C and shift 2, (0x0D & 0x0C) >> 2
            // gives 3.
            result = ((flags & Mask) >> (int) shift);
            return result;
        }
        /// <summary>
        /// The int flag is cast to uint. Setting ORs its bits in and clearing ANDs with their
        /// complement, so a flag with several bits sets or clears all of them.
        /// </summary>
        public void SetElementFlag(int Flag, bool Value) {
            if (Value) {
                flags |= (uint) Flag;
            }
            else {
                flags &= (uint) ~ Flag;
            }
        }
        public bool GetElementFlag(int Flag) {
            bool result;
            // Returns true if any bit of Flag is set, so a flag with several bits reads true even
            // when only some of them are set.
            result = ((Flag & flags) != 0);
            return result;
        }
        public void Free() {
            Elrevia.Delphi.TObjectHelper.Free(this);
        }
        public class BoldFlaggedObjectFactory : ClassReference {}
        [return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public Elrevia.Delphi.ClassReference ClassType() {
            return Elrevia.Delphi.TObjectHelper.ClassType(this);
        }
        [TMethodAttribute(4)]public static string ClassName(BoldFlaggedObjectFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassName(Self);
        }
        [TMethodAttribute(4)]public static bool ClassNameIs(BoldFlaggedObjectFactory Self,[System.Runtime.InteropServices.In] string Name) {
            return Elrevia.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        [TMethodAttribute(4)][return: Elrevia.Delphi.TAliasTypeAttribute(typeof(Elrevia.Delphi.ClassReference))]public static Elrevia.Delphi.ClassReference ClassParent(BoldFlaggedObjectFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassParent(Self);
        }
        [TMethodAttribute(4)]public static System.Type ClassInfo(BoldFlaggedObjectFactory Self) {
            return Elrevia.Delphi.TObjectHelper.ClassInfo(Self);
        }
        [TMethodAttribute(4)]public static bool InheritsFrom(BoldFlaggedObjectFactory Self, Elrevia.Delphi.ClassReference AClass) {
            return Elrevia.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        [TMethodAttribute(4)]public static System.Reflection.MemberInfo MethodAddress(BoldFlaggedObjectFactory Self,[System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        [TMethodAttribute(4)]public static string MethodName(BoldFlaggedObjectFactory Self, System.Reflection.MemberInfo ACode) {
            return Elrevia.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        public object FieldAddress([System.Runtime.InteropServices.In] string AName) {
            return Elrevia.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        public void Dispatch(ref object Message) {
            Elrevia.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
        /// <summary>
        /// RunClassConstructor runs the BoldBase type initializer at most once, before this class
        /// is first used.
        /// </summary>
        static TBoldFlaggedObject() {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Elrevia.Eco.Internal.Units.BoldBase).TypeHandle);
        }
    }
}
