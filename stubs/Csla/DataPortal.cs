// Stand-in for CSLA .NET's data portal (CSLA .NET is served by no registry here).
// Written from this repo's callers: it runs the objects' own DataPortal_ methods locally.
using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Transactions;

namespace Csla
{
    public enum TransactionalTypes
    {
        TransactionScope
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class TransactionalAttribute : Attribute
    {
        /// <summary>
        /// The data portal runs a method marked so inside a TransactionScope.
        /// </summary>
        public TransactionalAttribute(TransactionalTypes transactionType)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class RunLocalAttribute : Attribute
    {
    }

    /// <summary>
    /// Criteria that name the business object type they are for.
    /// </summary>
    [Serializable]
    public abstract class CriteriaBase
    {
        protected CriteriaBase(Type type)
        {
            ObjectType = type;
        }

        public Type ObjectType { get; private set; }
    }

    public static class DataPortal
    {
        public static T Create<T>(object criteria)
        {
            T obj = (T)Activator.CreateInstance(typeof(T), true);
            Core.BusinessBase business = obj as Core.BusinessBase;
            if (business != null)
            {
                business.MarkNew();
            }
            Call(obj, "DataPortal_Create", criteria);
            return obj;
        }

        public static T Fetch<T>(object criteria)
        {
            T obj = (T)Activator.CreateInstance(typeof(T), true);
            Call(obj, "DataPortal_Fetch", criteria);
            Core.BusinessBase business = obj as Core.BusinessBase;
            if (business != null)
            {
                business.MarkOld();
            }
            return obj;
        }

        public static T Update<T>(T obj)
        {
            Core.BusinessBase business = obj as Core.BusinessBase;
            if (business == null)
            {
                Call(obj, "DataPortal_Update");
            }
            else if (business.IsDeleted)
            {
                if (!business.IsNew)
                {
                    Call(obj, "DataPortal_DeleteSelf");
                }
                business.MarkNew();
            }
            else
            {
                Call(obj, business.IsNew ? "DataPortal_Insert" : "DataPortal_Update");
                business.MarkOld();
            }
            return obj;
        }

        public static void Delete(object criteria)
        {
            // The object type comes only from a CriteriaBase, so other criteria fail the cast
            // here, whereas CSLA .NET also takes the type that declares a nested criteria class.
            object obj = Activator.CreateInstance(((CriteriaBase)criteria).ObjectType, true);
            Call(obj, "DataPortal_Delete", criteria);
        }

        private static void Call(object obj, string methodName, params object[] args)
        {
            MethodInfo method = FindMethod(obj.GetType(), methodName, args);
            if (method == null)
            {
                if (methodName == "DataPortal_Create")
                {
                    return;
                }
                throw new NotSupportedException(methodName + " is not implemented by " + obj.GetType().Name);
            }

            TransactionalAttribute transactional = (TransactionalAttribute)Attribute.GetCustomAttribute(method, typeof(TransactionalAttribute));
            try
            {
                if (transactional == null)
                {
                    method.Invoke(obj, args);
                    return;
                }
                using (TransactionScope scope = new TransactionScope())
                {
                    method.Invoke(obj, args);
                    scope.Complete();
                }
            }
            catch (TargetInvocationException ex)
            {
                // The business method's own exception is rethrown unchanged, whereas CSLA .NET's
                // data portal wraps such a failure in a DataPortalException.
                ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
            }
        }

        private static MethodInfo FindMethod(Type type, string methodName, object[] args)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    if (method.Name != methodName || parameters.Length != args.Length)
                    {
                        continue;
                    }
                    if (args.Length == 0 || args[0] == null || parameters[0].ParameterType.IsInstanceOfType(args[0]))
                    {
                        return method;
                    }
                }
            }
            return null;
        }
    }
}
