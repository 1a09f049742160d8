/*
 * Holder for static helpers; UpdateAudioListeners has an empty body, so calling it has no effect.
 */
using UnityEngine;

using System.Xml.Schema;

using System.Xml.XPath;
using System.Xml.Xsl;


public static class GlobalFunctions
{

	#region Methods
	public static void UpdateAudioListeners()
	{

	}//_____________________________________________________________________________________
	#endregion

}//EOF
