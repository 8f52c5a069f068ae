// Stand-in for System.Management: a WMI instance bound to a scope: read, written and deleted in
// the stand-in repository; its methods run the stand-in provider's methods.
using System;
using System.Linq;
using System.Management.StandIn;

namespace System.Management
{
    public partial class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(string path)
            : this(new ManagementPath(path), null)
        {
        }

        public ManagementObject(ManagementPath path, ObjectGetOptions options)
            : this(ScopeOf(path), path, options)
        {
        }

        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(new WmiObject(path == null ? string.Empty : path.ClassName, null))
        {
            Scope = scope ?? new ManagementScope();
            Path = path ?? new ManagementPath();
        }

        internal ManagementObject(ManagementScope scope, WmiObject obj)
            : base(obj)
        {
            Scope = scope;
            Bound = true;
            Path = new ManagementPath(obj.ClassName);
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = scope.Namespace(false);
                Path = new ManagementPath(obj.RelativePath(WmiRepository.Current.KeysOf(ns, obj.ClassName)));
            }
        }

        public ManagementScope Scope { get; set; }

        public ManagementPath Path { get; set; }

        /// <summary>True once the object's values came from (or went to) the repository.</summary>
        internal bool Bound { get; set; }

        private static ManagementScope ScopeOf(ManagementPath path)
        {
            string server = path?.Server;
            string ns = path?.NamespacePath;
            if (string.IsNullOrEmpty(ns)) ns = "root\\cimv2";
            return new ManagementScope(string.IsNullOrEmpty(server) ? ns : "\\\\" + server + "\\" + ns);
        }

        /// <summary>Reads the object named by Path from the repository.</summary>
        public void Get()
        {
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = NamespaceOrThrow();
                WmiObject stored = WmiRepository.Current.Find(ns, new ObjectPathParser(Path.RelativePath));
                if (stored == null)
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found");
                }
                Object = stored.Clone();
                Bound = true;
            }
        }

        /// <summary>Stores the object; keys left empty are given values as the provider gives them.</summary>
        public ManagementPath Put(PutOptions options)
        {
            EnsureLoaded();
            lock (WmiRepository.Sync)
            {
                WmiRepository repository = WmiRepository.Current;
                WmiNamespace ns = Scope.Namespace(true);
                var keys = repository.KeysOf(ns, Object.ClassName);
                bool exists = keys.Count > 0 && keys.All(k => Object[k] != null) && repository.Find(ns, new ObjectPathParser(Object.RelativePath(keys))) != null;
                PutType type = options?.Type ?? PutType.UpdateOrCreate;
                if (exists && type == PutType.CreateOnly)
                {
                    throw new ManagementException(ManagementStatus.AlreadyExists, "Already exists");
                }
                if (!exists && type == PutType.UpdateOnly)
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found");
                }
                repository.Put(ns, Object);
                Path = new ManagementPath(Object.RelativePath(repository.KeysOf(ns, Object.ClassName)));
                Bound = true;
                return Path;
            }
        }

        public void Delete()
        {
            EnsureLoaded();
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = NamespaceOrThrow();
                if (!WmiRepository.Current.Delete(ns, Object))
                {
                    throw new ManagementException(ManagementStatus.NotFound, "Not found");
                }
            }
        }

        /// <summary>
        /// Ignores methodName and gives an empty __PARAMETERS object, where the real
        /// ManagementObject gives an object holding the in-parameters the class declares for that
        /// method.
        /// </summary>
        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            return new ManagementBaseObject(new WmiObject("__PARAMETERS", null));
        }

        /// <summary>Runs the provider method; the result holds its out parameters (ReturnValue...).</summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            EnsureLoaded();
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = NamespaceOrThrow();
                WmiObject target = this is ManagementClass ? null : Object;
                WmiObject outParams = ProviderMethods.Invoke(WmiRepository.Current, ns, Object.ClassName, target, methodName, inParameters?.Object ?? new WmiObject("__PARAMETERS", null));
                return new ManagementBaseObject(outParams);
            }
        }

        /// <summary>Runs the provider method with positional arguments; gives its ReturnValue.</summary>
        public object InvokeMethod(string methodName, object[] args)
        {
            // Arguments are named Arg0, Arg1 and so on, and out parameters are not copied back
            // into args; the real method matches them to the method's declared in-parameters in
            // order and writes out parameters back into the array.
            var inParams = new WmiObject("__PARAMETERS", null);
            for (int i = 0; args != null && i < args.Length; i++)
            {
                inParams["Arg" + i] = args[i];
            }
            ManagementBaseObject result = InvokeMethod(methodName, new ManagementBaseObject(inParams), null);
            return result.Object.Has("ReturnValue") ? result["ReturnValue"] : null;
        }

        private WmiNamespace NamespaceOrThrow()
        {
            WmiNamespace ns = Scope.Namespace(false);
            if (ns == null)
            {
                throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace " + Scope.Path.Path);
            }
            return ns;
        }

        /// <summary>An object made from a path is read on first use, as WMI binds it.</summary>
        private void EnsureLoaded()
        {
            if (!Bound && !(this is ManagementClass) && new ObjectPathParser(Path.RelativePath).Keys.Count > 0)
            {
                Get();
            }
        }
    }

    public partial class ManagementClass : ManagementObject
    {
        public ManagementClass(string scope, string path, ObjectGetOptions options)
            : this(new ManagementScope(scope), new ManagementPath(path), options)
        {
        }

        public ManagementClass(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(scope, path, options)
        {
            Object.IsClass = true;
        }

        /// <summary>A new instance of the class; it is stored by Put.</summary>
        public ManagementObject CreateInstance()
        {
            lock (WmiRepository.Sync)
            {
                WmiNamespace ns = Scope.Namespace(false);
                return new ManagementObject(Scope, new ManagementPath(Object.ClassName), null)
                {
                    Object = WmiRepository.Current.NewInstance(ns, Object.ClassName),
                    Bound = true,
                };
            }
        }
    }
}
