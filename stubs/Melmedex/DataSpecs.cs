// Stand-in for the Melmedex host application: data specs. A spec describes a CLR type; complex types convert to
// a map of member name to value (their "implementation" form) and back, and members are read and written along
// dotted member paths by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Melmedex.Core.DataSpecs
{
    public interface IExecutionContext
    {
    }

    public enum PropertyInclusionMode
    {
        All,
        PersistentOnly
    }

    public enum SpecAccess
    {
        ReadWrite,
        ReadOnly
    }

    public class MemberNotFoundException : Exception
    {
        public MemberNotFoundException(Type type, string memberName, Exception inner)
            : base(string.Format("{0} has no member {1}.", type, memberName), inner)
        {
        }
    }

    /// <summary>Marks a member (or, through TypeSpecAttribute, a type) as described by a spec.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, Inherited = true)]
    public class SpecAttribute : Attribute
    {
        public SpecAccess Access { get; set; }

        public DataSpec CreateDataSpec(Type p_type)
        {
            return CreateDataSpec(null, p_type);
        }

        public virtual DataSpec CreateDataSpec(TypeSpec p_parentTypeSpec, Type p_type)
        {
            return SpecFactory.CreateDataSpec(p_type);
        }
    }

    /// <summary>Gives a type its spec class, SpecType, built with (Type) or (); none means a StructSpec.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct, Inherited = false)]
    public class TypeSpecAttribute : SpecAttribute
    {
        public Type SpecType { get; set; }

        public override DataSpec CreateDataSpec(TypeSpec p_parentTypeSpec, Type p_type)
        {
            if (SpecType == null)
                return new StructSpec(p_type);
            if (SpecType.GetConstructor(new[] { typeof(Type) }) != null)
                return (DataSpec)Activator.CreateInstance(SpecType, p_type);
            return (DataSpec)Activator.CreateInstance(SpecType);
        }

        public static string GetTypeString(Type p_type)
        {
            return p_type.FullName;
        }
    }

    public abstract class DataSpec
    {
        public Type SystemType { get; protected set; }

        public virtual object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            return p_value;
        }

        /// <summary>p_memberType is the type of p_value in its implementation form.</summary>
        protected virtual object ConvertToDeclaredType(Type p_memberType, object p_value, object p_forObject)
        {
            return SystemType == null ? p_value : ChangeType(p_value, SystemType);
        }

        protected object ConvertToDeclaredType(Type p_memberType, object p_value)
        {
            return ConvertToDeclaredType(p_memberType, p_value, null);
        }

        /// <summary>The host's way back from the implementation form to the declared type.</summary>
        public object ConvertFromImplementationType(object p_value)
        {
            return ConvertToDeclaredType(p_value == null ? null : p_value.GetType(), p_value, null);
        }

        public static object ChangeType(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value))
                return value;
            if (type.IsEnum)
                return value is string ? Enum.Parse(type, (string)value, true) : Enum.ToObject(type, value);
            return Convert.ChangeType(value, Nullable.GetUnderlyingType(type) ?? type, CultureInfo.InvariantCulture);
        }

        public static string MakeMemberPath(string p_parent, string p_child)
        {
            return string.IsNullOrEmpty(p_parent) ? p_child : p_parent + "." + p_child;
        }

        /// <summary>Splits "a.b.c" into "a" and "b.c"; false for an empty path.</summary>
        public static bool ParseMemberPath(string p_path, out string p_head, out string p_rest)
        {
            p_head = null;
            p_rest = "";
            if (string.IsNullOrEmpty(p_path))
                return false;
            int dot = p_path.IndexOf('.');
            p_head = dot < 0 ? p_path : p_path.Substring(0, dot);
            p_rest = dot < 0 ? "" : p_path.Substring(dot + 1);
            return p_head.Length > 0;
        }

        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static MemberInfo FindMember(Type p_type, string p_name)
        {
            MemberInfo member = (MemberInfo)p_type.GetProperty(p_name, AnyInstance) ?? p_type.GetField(p_name, AnyInstance);
            if (member == null)
                throw new MemberNotFoundException(p_type, p_name, null);
            return member;
        }

        static object GetValue(object p_obj, string p_name)
        {
            MemberInfo member = FindMember(p_obj.GetType(), p_name);
            return member is PropertyInfo ? ((PropertyInfo)member).GetValue(p_obj) : ((FieldInfo)member).GetValue(p_obj);
        }

        public object InvokeGetMemberIncludingPrivatePersistentOnly(Type p_type, object p_obj, string p_memberPath, DataSpec p_spec)
        {
            string head, rest;
            object value = p_obj;
            while (value != null && ParseMemberPath(p_memberPath, out head, out rest))
            {
                value = GetValue(value, head);
                p_memberPath = rest;
            }
            return value;
        }

        /// <summary>Sets the member at the end of the path in place; value-type members on the way are written back.</summary>
        public virtual void SetObjectMemberValue(object p_obj, string p_memberPath, object p_value, PropertyInclusionMode p_inclusionMode)
        {
            string head, rest;
            if (!ParseMemberPath(p_memberPath, out head, out rest))
                throw new ArgumentException(string.Format("Invalid member path '{0}'.", p_memberPath));
            MemberInfo member = FindMember(p_obj.GetType(), head);
            Type memberType = member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType;
            object value = p_value;
            if (rest.Length > 0)
            {
                value = GetValue(p_obj, head);
                SetObjectMemberValue(value, rest, p_value, p_inclusionMode);
                if (!memberType.IsValueType)
                    return;
            }
            value = ChangeType(value, memberType);
            if (member is PropertyInfo)
            {
                if (!((PropertyInfo)member).CanWrite)
                    throw new InvalidOperationException(string.Format("{0}.{1} is read-only.", p_obj.GetType(), head));
                ((PropertyInfo)member).SetValue(p_obj, value);
            }
            else
                ((FieldInfo)member).SetValue(p_obj, value);
        }

        public void SetObjectMemberValueIncludingPersistentOnly(object p_obj, string p_memberPath, object p_value)
        {
            SetObjectMemberValue(p_obj, p_memberPath, p_value, PropertyInclusionMode.PersistentOnly);
        }
    }

    /// <summary>A spec with named member specs.</summary>
    public class TypeSpec : DataSpec
    {
        private readonly Dictionary<string, DataSpec> _members = new Dictionary<string, DataSpec>();

        public TypeSpec(Type p_type)
        {
            SystemType = p_type;
        }

        /// <summary>Builds the members on first use.</summary>
        protected virtual void EnsureBuilt()
        {
        }

        protected IDictionary<string, DataSpec> Members
        {
            get
            {
                EnsureBuilt();
                return _members;
            }
        }

        public IEnumerable<KeyValuePair<string, DataSpec>> GetMembers()
        {
            return Members.ToList();
        }

        public DataSpec GetMember(string p_name)
        {
            DataSpec spec;
            if (!Members.TryGetValue(p_name, out spec))
                throw new MemberNotFoundException(SystemType, p_name, null);
            return spec;
        }

        public virtual void AddMember(string p_name, DataSpec p_spec)
        {
            _members.Add(p_name, p_spec);
        }

        /// <summary>An instance of the type becomes a map of member name to implementation value.</summary>
        public override object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            if (p_value == null || !SystemType.IsInstanceOfType(p_value))
                return base.ConvertToImplementationType(p_value, p_context);
            var map = new Dictionary<string, object>();
            foreach (var m in GetMembers())
                map.Add(m.Key, m.Value.ConvertToImplementationType(InvokeGetMemberIncludingPrivatePersistentOnly(SystemType, p_value, m.Key, m.Value), p_context));
            return map;
        }

        /// <summary>
        /// A map becomes a new instance with each member set; a read-only member of an immutable type is set by
        /// rebuilding the instance through the spec's SetImmutableDeclaredObjectProperty.
        /// </summary>
        protected override object ConvertToDeclaredType(Type p_memberType, object p_value, object p_forObject)
        {
            var map = p_value as IDictionary<string, object>;
            if (map == null)
                return p_value;
            // A type without a parameterless constructor starts blank and is filled member by member.
            object result = SystemType.IsValueType || SystemType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(SystemType, true)
                : System.Runtime.Serialization.FormatterServices.GetUninitializedObject(SystemType);
            MethodInfo rebuild = GetType().GetMethod("SetImmutableDeclaredObjectProperty", new[] { typeof(object), typeof(string), typeof(object) });
            foreach (var kv in map)
            {
                object value = GetMember(kv.Key).ConvertFromImplementationType(kv.Value);
                PropertyInfo property = SystemType.GetProperty(kv.Key);
                if (property != null && !property.CanWrite && rebuild != null)
                    result = rebuild.Invoke(this, new[] { result, kv.Key, value });
                else
                    SetObjectMemberValue(result, kv.Key, value, PropertyInclusionMode.All);
            }
            return result;
        }
    }

    /// <summary>The spec of a plain type: its members are those tagged [Spec].</summary>
    public class StructSpec : TypeSpec
    {
        private bool _built;

        public StructSpec(Type p_type) : base(p_type)
        {
        }

        protected override void EnsureBuilt()
        {
            if (_built)
                return;
            _built = true;
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public;
            foreach (MemberInfo member in SystemType.GetProperties(flags).Cast<MemberInfo>().Concat(SystemType.GetFields(flags)))
            {
                var spec = (SpecAttribute)member.GetCustomAttributes(typeof(SpecAttribute), true).FirstOrDefault();
                if (spec != null)
                    AddMember(member.Name, spec.CreateDataSpec(member is PropertyInfo ? ((PropertyInfo)member).PropertyType : ((FieldInfo)member).FieldType));
            }
        }
    }

    /// <summary>The spec of a number-like value.</summary>
    public class NumberSpec<T> : DataSpec
    {
        public NumberSpec()
        {
            SystemType = typeof(T);
        }

        public override object ConvertToImplementationType(object p_value, IExecutionContext p_context)
        {
            if (p_value is T || !(p_value is IConvertible) || !typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return p_value;
            return ChangeType(p_value, typeof(T));
        }
    }

    /// <summary>The spec of a value taken as it is (strings, booleans, enums, lists).</summary>
    public class ValueSpec : DataSpec
    {
        public ValueSpec(Type p_type)
        {
            SystemType = p_type;
        }
    }

    /// <summary>Builds the spec of a type once and keeps it.</summary>
    public static class SpecFactory
    {
        private static readonly Dictionary<Type, DataSpec> _specs = new Dictionary<Type, DataSpec>();

        public static DataSpec CreateDataSpec(Type p_type)
        {
            lock (_specs)
            {
                DataSpec spec;
                if (_specs.TryGetValue(p_type, out spec))
                    return spec;
                var typeAttribute = (SpecAttribute)p_type.GetCustomAttributes(typeof(SpecAttribute), false).FirstOrDefault();
                if (typeAttribute != null)
                    spec = typeAttribute.CreateDataSpec(p_type);
                else if (p_type.IsPrimitive && p_type != typeof(bool) && p_type != typeof(char) || p_type == typeof(decimal))
                    spec = (DataSpec)Activator.CreateInstance(typeof(NumberSpec<>).MakeGenericType(p_type));
                else if (p_type == typeof(string) || p_type.IsPrimitive || p_type.IsEnum || typeof(IEnumerable).IsAssignableFrom(p_type) || Nullable.GetUnderlyingType(p_type) != null)
                    spec = new ValueSpec(p_type);
                else
                    spec = new StructSpec(p_type);
                _specs[p_type] = spec;
                return spec;
            }
        }
    }

    public static class ScriptSyntaxHelper
    {
        /// <summary>Splits a script parameter such as "1, 2, 3" (brackets optional) into its elements.</summary>
        public static IEnumerable ConvertStringToList(string p_text)
        {
            return p_text.Trim().TrimStart('(', '[', '{').TrimEnd(')', ']', '}')
                .Split(',').Select(s => (object)s.Trim()).ToList();
        }
    }
}
