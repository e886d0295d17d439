/*
 * Tests that a fixed-length string parameter maps to a string type with a fixed subtype, and that
 * the collection names unnamed parameters and rejects duplicate names.
 */
using System.Data;
using Elrevia.Data.Common;
using Xunit;

namespace AProjectPlanner.Tests
{
	public class RenverelParameterTests
	{
		[Fact]
		public void FixedLengthStringMapsToStringWithFixedSubType()
		{
			RenverelParameter parameter = new RenverelParameter("Name", DbType.StringFixedLength);
			Assert.Equal(RenverelType.String, parameter.RenverelType);
			Assert.Equal(RenverelType.stFixed, parameter.RenverelSubType);
		}

		[Fact]
		public void CollectionNamesUnnamedParametersAndRefusesADuplicateName()
		{
			RenverelParameterCollection parameters = new RenverelParameterCollection();
			// Here the first unnamed parameter added is named Parameter1.
			Assert.Equal("Parameter1", parameters.Add(new RenverelParameter()).ParameterName);
			parameters.Add(new RenverelParameter("ID", DbType.Int32));
			// The duplicate check ignores case, so "id" clashes with "ID" and Add throws.
			Assert.Throws<RenverelException>(() => parameters.Add(new RenverelParameter("id", DbType.Int32)));
		}
	}
}
