using System.Windows.Forms;
using Elrevia.Eco.Handles;

namespace Elrevia.Eco.Diagnostics
{
	/// <summary>
	/// Interface for Eco based applications that want to plug in a Panel and
	/// optionally a Menu and a button in the EcoSpace Debugger UI.
	/// </summary>
	public interface IEcoSpaceDebuggerPanel
	{
        /// <summary>
        /// The Panel to insert into the forms Debugger Panels
        /// </summary>
	    Panel Panel { get;}
        /// <summary>
        /// The caption of the tab for this panel in the debugger
        /// </summary>
	    string Caption { get;}
        /// <summary>
        /// If the panel has a main menu in the windows form this property should
        /// hold that menu.
        /// </summary>
	    MainMenu MainMenu { get;}
        /// <summary>
        /// This member function is called for each panel when the forms EcoSpace is finished.
        /// </summary>
        /// <param name="es">This is the EcoSpace for the Form that has a debugger embedded</param>
	    void Init(EcoSpace es);
	}
}
