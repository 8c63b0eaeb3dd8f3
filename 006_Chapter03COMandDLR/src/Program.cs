/*
 * Creates a COM application from a class ID, shows it, then opens the same file twice read-only
 * through the interop Open call, hidden first and visible second, activating only the second.
 */
using System;
using Microsoft.Office.Interop.Word;
using System.Reflection;
using System.Runtime.InteropServices;

namespace Chapter03.COMandDLR {
	class Program {
		static void Main(string[] args) {
			Type WordApplicationType = Type.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046"));
			Application WordApplication = (Application)Activator.CreateInstance(WordApplicationType); WordApplication.Visible = true;
			// Missing.Value fills each skipped optional parameter; every slot is passed by ref, so
			// it must be held in a variable.
			object m = Missing.Value;
			object filename = @"c:\test.txt";
			object readOnly = true;  object visible = false;
			// Arguments are positional: third is ReadOnly, twelfth is Visible, so this opens the
			// file read-only and hidden.
			Document d = WordApplication.Documents.Open(ref filename,ref m,ref readOnly,
				ref m,ref m,ref m,ref m,ref m,ref m,ref m,ref m,ref visible,ref m,ref m,ref m,ref m);
			Document doc;
			object filename2 = @"c:\test.txt";
			object readOnly2 = true;
			object isVisible = true;
			doc = WordApplication.Documents.Open(ref filename2, ref m,ref readOnly2,
				ref m, ref m, ref m, ref m, ref m, ref m, ref m,
				ref m, ref isVisible, ref m, ref m, ref m, ref m);
			doc.Activate();

		}
	}
}
