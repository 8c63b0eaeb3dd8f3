/*
 * Supplies the XamlSchemaContext used by the generated activity loaders, built from a fixed list
 * of framework assemblies plus the executing assembly. The context is held only through a weak
 * reference, so it is reused while some caller still keeps it alive and rebuilt after it is
 * collected; the assembly list is loaded once and held strongly. Load binds each assembly by full
 * name and, if that throws, retries with only the simple name and public key token, so another
 * version of the same assembly can be picked up.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xaml;

namespace XamlStaticHelperNamespace
{
    internal class _XamlStaticHelper
    {
        /// <summary>
        /// Weak, so this cache alone does not keep the context alive; Target reads null once it has
        /// been collected.
        /// </summary>
        private static WeakReference schemaContextField;
        private static IList<Assembly> assemblyListField;

        internal static XamlSchemaContext SchemaContext
        {
            get
            {
                XamlSchemaContext xsc = null;

                if (schemaContextField != null)
                {
                    xsc = (XamlSchemaContext)schemaContextField.Target;

                    if (xsc != null)
                    {
                        return xsc;
                    }
                }

                // A context given reference assemblies resolves XAML types only from those
                // assemblies.
                if (AssemblyList.Count > 0)
                {
                    xsc = new XamlSchemaContext(AssemblyList);
                }
                else
                {
                    xsc = new XamlSchemaContext();
                }

                // Each rebuild stores a fresh reference, so later callers share this context while
                // it stays reachable.
                schemaContextField = new WeakReference(xsc);

                return xsc;
            }
        }

        internal static IList<Assembly> AssemblyList
        {
            get
            {
                // A load failure throws out of here and leaves the field null, so the next access
                // tries again; once set, the list is never rebuilt.
                if (assemblyListField == null)
                {
                    assemblyListField = LoadAssemblies();
                }

                return assemblyListField;
            }
        }

        private static IList<Assembly> LoadAssemblies()
        {
            IList<Assembly> assemblyList = new List<Assembly>();

            assemblyList.Add(Load("Microsoft.CSharp, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a"));

            assemblyList.Add(Load("mscorlib, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));

            assemblyList.Add(Load("System.Core, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Data, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Runtime.Serialization, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.ServiceModel.Activities, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35"));

            assemblyList.Add(Load("System.ServiceModel, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Xaml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Xml, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            assemblyList.Add(Load("System.Xml.Linq, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089"));

            // Added last so types declared in the assembly running this code also resolve.
            assemblyList.Add(Assembly.GetExecutingAssembly());

            return assemblyList;
        }

        private static Assembly Load(string assemblyNameVal)
        {
            AssemblyName assemblyName = new AssemblyName(assemblyNameVal);

            // Read before the first attempt so the fallback can keep it; null when the name string
            // carries no token.
            byte[] publicKeyToken = assemblyName.GetPublicKeyToken();

            Assembly loadedAssembly = null;

            try
            {
                loadedAssembly = Assembly.Load(assemblyName.FullName);
            }
            catch (Exception)
            {
                // Drops version and culture, keeping the simple name and, when present, the token;
                // if this load also fails, its exception propagates to the caller.
                AssemblyName newAssemblyName = new AssemblyName(assemblyName.Name);

                if (publicKeyToken != null)
                {
                    newAssemblyName.SetPublicKeyToken(publicKeyToken);
                }

                loadedAssembly = Assembly.Load(newAssemblyName);
            }

            return loadedAssembly;
        }
    }
}
