/*
 * Reads an element as of a given version, reads an element's version, and converts between version
 * numbers and clock times.
 */
using System;

using Elrevia.Eco.ObjectRepresentation;


namespace Elrevia.Eco.Services
{
	/// <summary>
	/// Summary description for IVersionService.
	/// </summary>
	public interface IVersionService
	{
		IElement GetVersion(int version, IElement element);
		int ElementVersion(IElement element);
		int VersionAtTime(DateTime time);
		DateTime TimeForVersion(int version);
		int CurrentVersion { get; }
		int MaxSavedVersion { get; }
	}
}
