/*
 * Workflow activity whose definition lives in an embedded XAML resource and is loaded into the
 * instance when it is constructed. Its four input arguments are plain properties over fields;
 * Program supplies FilmName, ShowingDate and NumberOfTickets by name through WorkflowInvoker.
 * Loading follows the same path as SaveBooking: find the resource, parse it with the cached schema
 * context, and populate this object.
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
    public class Workflow1 : Activity, ISupportInitialize
    {
        private bool _contentLoaded;

        private InArgument<string> _FilmName;

        private InArgument<string> _ShowingDate;

        private InArgument<int> _NumberOfTickets;

        private InArgument<string> _argument1;

        public Workflow1()
        {
            this.InitializeComponent();
        }

        public InArgument<string> FilmName
        {
            get
            {
                return this._FilmName;
            }
            set
            {
                this._FilmName = value;
            }
        }

        public InArgument<string> ShowingDate
        {
            get
            {
                return this._ShowingDate;
            }
            set
            {
                this._ShowingDate = value;
            }
        }

        public InArgument<int> NumberOfTickets
        {
            get
            {
                return this._NumberOfTickets;
            }
            set
            {
                this._NumberOfTickets = value;
            }
        }

        public InArgument<string> argument1
        {
            get
            {
                return this._argument1;
            }
            set
            {
                this._argument1 = value;
            }
        }

        /// <summary>
        /// The flag is set before parsing, so if reading the XAML throws, later calls return
        /// without retrying. RootObjectInstance makes the writer fill this object instead of
        /// creating one, and PrivateAccessTo lets the XAML reach non-public members of Workflow1.
        /// The XML reader, XAML reader and writer are disposed in the finally block even when
        /// parsing fails.
        /// </summary>
        [DebuggerNonUserCode]
        public void InitializeComponent()
        {
            if (this._contentLoaded)
            {
                return;
            }

            this._contentLoaded = true;

            string resourceName = this.FindResource();

            Stream manifestResourceStream = typeof(Workflow1).Assembly.GetManifestResourceStream(resourceName);

            XmlReader xmlReader = null;

            XamlReader xamlReader = null;

            XamlObjectWriter writer = null;

            try
            {
                XamlSchemaContext schema = _XamlStaticHelper.SchemaContext;

                xmlReader = XmlReader.Create(manifestResourceStream);

                XamlXmlReaderSettings readerSettings = new XamlXmlReaderSettings();

                readerSettings.LocalAssembly = Assembly.GetExecutingAssembly();

                readerSettings.AllowProtectedMembersOnRoot = true;

                xamlReader = new XamlXmlReader(xmlReader, schema, readerSettings);

                XamlObjectWriterSettings writerSettings = new XamlObjectWriterSettings();

                writerSettings.RootObjectInstance = this;

                writerSettings.AccessLevel = System.Xaml.Permissions.XamlAccessLevel.PrivateAccessTo(typeof(Workflow1));

                writer = new XamlObjectWriter(schema, writerSettings);

                XamlServices.Transform(xamlReader, writer);
            }
            finally
            {
                if (xmlReader != null)
                {
                    xmlReader.Dispose();
                }
                if (xamlReader != null)
                {
                    ((IDisposable)xamlReader).Dispose();
                }
                if (writer != null)
                {
                    ((IDisposable)writer).Dispose();
                }
            }
        }

        /// <summary>
        /// Returns the first manifest name that contains ".Workflow1.g.xaml" or equals the bare
        /// name; when none matches it throws, and the exception surfaces from the constructor.
        /// </summary>
        private string FindResource()
        {
            string[] manifestResourceNames = typeof(Workflow1).Assembly.GetManifestResourceNames();
            int index = 0;
            while (index < manifestResourceNames.Length)
            {
                string currentName = manifestResourceNames[index];
                if (currentName.Contains(".Workflow1.g.xaml") || currentName.Equals("Workflow1.g.xaml"))
                {
                    return currentName;
                }
                index++;
            }
            throw new InvalidOperationException("Resource not found.");
        }

        void ISupportInitialize.BeginInit()
        {
        }

        /// <summary>
        /// The constructor has already loaded by the time XAML calls this, so the flag makes it
        /// return immediately.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            this.InitializeComponent();
        }
    }
}
