using System;
using System.Collections;
using System.Reflection;
using System.Resources;

namespace Elrevia.Eco.Globalization
{
	/// <summary>
	/// Attribute that can be placed on an assemblies to specify the resource base name they use
	/// </summary>
	[AttributeUsage(AttributeTargets.Assembly)]
	public sealed class ResourceNameAttribute : Attribute 
	{
		private String resourceName = null;
		/// <summary>
		/// Constructs an attribute to specify the resource base name
		/// </summary>
		/// <param name="resourceName">Resource base name</param>
		public ResourceNameAttribute(String resourceName) 
		{
			this.resourceName = resourceName;
		}
    /// <summary>
    /// The resource name
    /// </summary>
		public String ResourceName 
		{
			get { return resourceName; }
		}
	}

	/// <summary>
	/// Static accessor class for resource lookup. This class can return the requested resource 
	/// string from the resource for the given assembly. The assembly is located via the reflection 
	/// system the assembly name is derived from the AssemblyName class. 
	/// The fully qualified resource name is AssemblyName + "." + ResourceName. 
	/// If the resource is not in the same assembly as the AssemblyName, 
	/// use the ResourceName attribute to point to the correct resource name.
	/// The culture info used to locate the resource is derived from the actual setting of CultureInfo.Current
	/// </summary>
	public sealed class ResManager        
	{
    private static readonly Hashtable asmHash = new Hashtable();

		/// <summary>
		/// Caches one ResourceManager per assembly. The key argument does not affect the lookup.
		/// The Hashtable is not locked, so concurrent first lookups for the same assembly can both
		/// reach Add, which throws on a duplicate key.
		/// </summary>
		static ResourceManager EnsuredResMgr(Assembly asm, string key) 
		{
			ResourceManager rm = (ResourceManager)asmHash[asm];
			if (rm == null)	
			{
				object[] ca = asm.GetCustomAttributes(typeof(ResourceNameAttribute), false);
				string resname = null;
        if (ca.Length > 0)
        {
          resname = ((ResourceNameAttribute)ca[0]).ResourceName;
        }
				// With no attribute, or an attribute with a null name, the simple assembly name is
				// used as the resource base name.
				if (resname == null)
				{
					resname = asm.GetName().Name;
				}
				rm = new ResourceManager(resname, asm);
				asmHash.Add(asm, rm);
			}
			return rm;
		}
		/// <summary>
		/// Static accesor for the resource lookup. The assembly is obtained via the type of the object passed,
		/// the culture info used for is derived from the setting of the thread culture info and the resource name
		/// is obtained via the ResourceName attribute set at the assembly level.
		/// </summary>
		/// <param name="requestingObject">The object passed in for the purpose of locating the right assembly. 
		/// If type Type then the assembly correspondig to that type will be used otherwise the runtime type of this
		/// object will be used as the source for the assembly reference.
		/// </param>
		/// <param name="key">The key of the resource</param>
		/// <returns>A string representing the resource specified by the key.</returns>
		public static string GetString(Object requestingObject, string key) 
		{
			Assembly asm;
			if (requestingObject is System.Type)
			{
				asm = ((Type)requestingObject).Assembly;
			}
			else
			{
				// A null requestingObject throws here.
				asm = requestingObject.GetType().Assembly;
			}

			ResourceManager resMgr = EnsuredResMgr(asm, key);
      if (resMgr == null) 
			{
        return "Resource missing. Cannot translate [" + key + "]";
      }

			string ret = null;
      try 
			{
        ret = resMgr.GetString(key);
        // A missing key gives "[key - AssemblyName]" instead of null.
        if (ret == null) 
        { 
					ret = "[" + key + " - " + asm.GetName().Name + "]";
        }
      } 
			catch (MissingManifestResourceException) 
			{
        ret = "[Missing manifest resource: \"" + key + "\"]";
      }
      return ret;
    }
    
		/// <summary>
		/// Static accesor for the resource lookup. The assembly is obtained via the type of the object passed,
		/// the culture info used for is derived from the setting of the thread culture info and the resource name
		/// is obtained via the ResourceName attribute set at the assembly level.
		/// </summary>
		/// <param name="requestingObject">The object passed in for the purpose of locating the right assembly. 
		/// If type Type then the assembly correspondig to that type will be used otherwise the runtime type of this
		/// object will be used as the source for the assembly reference.
		/// </param>
		/// <param name="key">The key of the resource</param>
		/// <param name="args">Format-string parameters</param>
		/// <returns>A string representing the resource specified by the key.</returns>
		public static string GetString(Object requestingObject, string key, params object[] args)
		{
			string msg = GetString(requestingObject, key);
			// Without arguments, the text is returned unformatted, so braces in it need no
			// escaping.
			if (args != null && args.Length > 0)
			{
				return string.Format(msg, args);
			}
			return msg;
		}
	}
}
