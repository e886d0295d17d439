/*
 * A fixed-size ring buffer that pairs integer timestamps with clock times and can be searched in
 * either direction. The constructor sizes two parallel arrays to MaxCount. Add writes both values
 * at nextIndex and wraps to the start once it reaches the end, overwriting the oldest pair, while
 * count grows up to the capacity. The lookups scan the first count slots linearly and return the
 * first match through the ref argument.
 */
namespace Elrevia.Eco.Internal
{
	using Elrevia.Delphi;
	using System;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;
	using Elrevia.Eco.Cache;
	using Elrevia.Eco.DataRepresentation;
	using Elrevia.Eco.Framework;
	using Elrevia.Eco.ObjectRepresentation;
	using Elrevia.Eco.Services;
	using Elrevia.Eco.UmlRt;
	using Elrevia.Eco.Internal.Units;
	
	[TUnitNameAttribute("Elrevia.Eco.Internal.BoldSystemPersistenceHandler")]
	public partial class TBoldTimeMappingCache
	{
		
		/// <summary>
		/// Parallel arrays, in which the same index in timestamps and clockTimes forms one pair.
		/// </summary>
		internal int[] timestamps;
		internal DateTime[] clockTimes;
		/// <summary>
		/// The slot the next Add writes to. After any Add it lies between zero and capacity minus
		/// one.
		/// </summary>
		internal int nextIndex;
		/// <summary>
		/// The number of filled slots, capped at the capacity.
		/// </summary>
		internal int count;
		
		public TBoldTimeMappingCache(int MaxCount)
		{
			TBoldTimeMappingCache cache;
			int[] newTimestamps;
			int timestampLength;
			cache = this;
			timestampLength = MaxCount;
			// A negative MaxCount is treated as zero.
			if ((MaxCount < 0))
			{
				timestampLength = 0;
			}
			newTimestamps = new int[timestampLength];
			cache.timestamps = newTimestamps;
			cache = this;
			DateTime[] newClockTimes;
			int clockTimeLength;
			clockTimeLength = MaxCount;
			if ((MaxCount < 0))
			{
				clockTimeLength = 0;
			}
			newClockTimes = new DateTime[clockTimeLength];
			cache.clockTimes = newClockTimes;
		}
		
		public bool TimeForTimestamp(int Timestamp, ref DateTime ClockTime)
		{
			int start = 0;
			int index;
			int last;
			bool Result;
			// The last index scanned is one less than the smaller of capacity and count. With
			// nothing added it is -1 and the loop is skipped. When a timestamp sits in several
			// slots, the lowest index wins, which need not be the newest.
			last = (Math.Min(((this.timestamps != null) 
							? this.timestamps.Length
							: 0) - 1, count - 1));
			index = start;
			if ((last >= index))
			{
				// Turns last into an exclusive bound, so the do-while stops after the final slot
				// it checks.
				last++;
				do
				{
					if ((timestamps[index] == Timestamp))
					{
						ClockTime = clockTimes[index];
						Result = true;
						return Result;
					}
					index++;
				} while ((index != last));
			}
			Result = false;
			return Result;
		}
		
		public bool TimestampForTime(DateTime ClockTime, ref int Timestamp)
		{
			int start = 0;
			int index;
			int last;
			bool Result;
			// The same scan as TimeForTimestamp, matched with DateTime equality, which compares
			// ticks only.
			last = (Math.Min(((this.clockTimes != null) 
							? this.clockTimes.Length
							: 0) - 1, count - 1));
			index = start;
			if ((last >= index))
			{
				last++;
				do
				{
					if ((clockTimes[index] == ClockTime))
					{
						Timestamp = this.timestamps[index];
						Result = true;
						return Result;
					}
					index++;
				} while ((index != last));
			}
			Result = false;
			return Result;
		}
		
		public void Add(int Timestamp, DateTime ClockTime)
		{
			this.timestamps[nextIndex] = Timestamp;
			this.clockTimes[nextIndex] = ClockTime;
			// With capacity 3, adds fill slots 0, 1 and 2. After the third, (2+1)%3 is 0, so
			// nextIndex wraps to 0 and the fourth add overwrites the first pair.
			if ((((nextIndex + 1) % ((timestamps != null) 
							? timestamps.Length
							: 0)) == 0))
			{
				this.nextIndex = 0;
			}
			else
			{
				this.nextIndex = this.nextIndex + 1;
			}
			// count stops at the capacity, so once the buffer has wrapped every slot is searched.
			if ((count < ((timestamps != null) 
							? timestamps.Length
							: 0)))
			{
				this.count = this.count + 1;
			}
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		
		/// <summary>
		/// The class-reference type taken as Self by the static class methods below.
		/// </summary>
		public class TimeMappingCacheCreator : ClassReference {}

		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public ClassReference ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		
		[TMethodAttribute(4u)]
		public static string ClassName(TimeMappingCacheCreator Self)
		{
			return TObjectHelper.ClassName((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool ClassNameIs(TimeMappingCacheCreator Self, [In()] string Name)
		{
			return TObjectHelper.ClassNameIs((ClassReference)(Self), Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasTypeAttribute(typeof(ClassReference))]
		public static ClassReference ClassParent(TimeMappingCacheCreator Self)
		{
			return TObjectHelper.ClassParent((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static Type ClassInfo(TimeMappingCacheCreator Self)
		{
			return TObjectHelper.ClassInfo((ClassReference)(Self));
		}
		
		[TMethodAttribute(4u)]
		public static bool InheritsFrom(TimeMappingCacheCreator Self, ClassReference AClass)
		{
			return TObjectHelper.InheritsFrom((ClassReference)(Self), AClass);
		}
		
		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(TimeMappingCacheCreator Self, [In()] string AName)
		{
			return TObjectHelper.MethodAddress((ClassReference)(Self), AName);
		}
		
		[TMethodAttribute(4u)]
		public static string MethodName(TimeMappingCacheCreator Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName((ClassReference)(Self), ACode);
		}
		
		public object FieldAddress([In()] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		
		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		
		static TBoldTimeMappingCache()
		{
			// Makes BoldSystemPersistenceHandler's type initializer run before this class is used.
			RuntimeHelpers.RunClassConstructor(typeof(BoldSystemPersistenceHandler).TypeHandle);
		}
	}
}
