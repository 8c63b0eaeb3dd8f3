/*
 * Activity whose body is read at construction from a XAML resource embedded in the assembly.
 * InitializeComponent locates the resource with FindResource, parses it with the shared schema
 * context from _XamlStaticHelper, and writes the parsed content onto this instance rather than a
 * new object.
 */
using System;
using System.Activities;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xaml;
using System.Xml;
using XamlStaticHelperNamespace;

namespace Chapter6.HelloWF
{
    [ComVisible(false)]
    public class SaveBooking : Activity, ISupportInitialize
    {
        /// <summary>
        /// Set before parsing starts, so a second call, such as the one from EndInit, returns at
        /// once.
        /// </summary>
        private bool _contentLoaded;

        private InArgument<string> _BookingReference;

        public SaveBooking()
        {
            InitializeComponent();
        }

        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (_contentLoaded)
            {
                return;
            }

            _contentLoaded = true;

            string resourceName = FindResource();

            Stream xamlStream = typeof(SaveBooking).Assembly.GetManifestResourceStream(resourceName);

            XmlReader xmlReader = null;

            XamlReader reader = null;

            XamlObjectWriter writer = null;

            try
            {
                XamlSchemaContext sc = _XamlStaticHelper.SchemaContext;

                xmlReader = XmlReader.Create(xamlStream);

                XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();

                readerSettings.LocalAssembly = Assembly.GetExecutingAssembly();

                readerSettings.AllowProtectedMembersOnRoot = true;

                reader = new XamlXmlReader(xmlReader, sc, readerSettings);

                XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();

                writerSettings.RootObjectInstance = this;

                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(SaveBooking));

                writer = new XamlObjectWriter(sc, writerSettings);

                XamlServices.Transform(reader, writer);
            }
            finally
            {
                if (xmlReader != null)
                {
                    xmlReader.Dispose();
                }

                if (reader != null)
                {
                    ((IDisposable)reader).Dispose();
                }

                if (writer != null)
                {
                    ((IDisposable)writer).Dispose();
                }
            }
        }

        private string FindResource()
        {
            string[] resourceNames = typeof(SaveBooking).Assembly.GetManifestResourceNames();

            for (int nameIndex = 0; nameIndex < resourceNames.Length; nameIndex++)
            {
                string currentName = resourceNames[nameIndex];

                // Accepts a name with any namespace prefix or the bare name; the first match in
                // manifest order wins.
                if (currentName.Contains(".SaveBooking.g.xaml") || currentName.Equals("SaveBooking.g.xaml"))
                {
                    return currentName;
                }
            }

            throw new InvalidOperationException("Resource not found.");
        }

        public InArgument<string> BookingReference
        {
            get
            {
                return this._BookingReference;
            }
            set
            {
                this._BookingReference = value;
            }
        }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>
        /// Runs when this object is itself created from XAML; the flag makes it a no-op after the
        /// constructor's load.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            InitializeComponent();
        }
    }
}
