/*
 * Declares marker attributes with no behavior of their own: each one at most stores its
 * constructor arguments in properties that only the constructor can set. Every class is marked
 * Conditional on the JETBRAINS_ANNOTATIONS symbol, so the compiler leaves any application of these
 * attributes out of the built assembly unless that symbol is defined in the project applying them.
 * The AttributeUsage on each class fixes where it may appear and whether it may repeat, and the
 * compiler rejects any other placement.
 */
using System;

namespace BrabeZa.Client.Windows.Annotations
{
    /// <summary>
    /// Allowed on properties, fields and parameters. The single string argument is kept in Name and
    /// cannot change afterwards, because the setter is private.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Parameter)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class HtmlAttributeValueAttribute : Attribute
    {
        public string Name { get; private set; }

        public HtmlAttributeValueAttribute(string name)
        {
            Name = name;
        }
    }
    
    /// <summary>
    /// Takes no data, so only its presence on a method or parameter is recorded.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Parameter)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorSectionAttribute : Attribute
    {
    }

    /// <summary>
    /// AllowMultiple = false limits a method to one CollectionAccessType value, and a second
    /// application is a compile error.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class CollectionAccessAttribute : Attribute
    {
        public CollectionAccessType CollectionAccessType { get; private set; }
        public CollectionAccessAttribute(CollectionAccessType collectionAccessType)
        {
            this.CollectionAccessType = collectionAccessType;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Method, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AssertionMethodAttribute : Attribute
    {
    }

    /// <summary>
    /// Limited to one per parameter, so each parameter states a single AssertionConditionType.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Parameter, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AssertionConditionAttribute : Attribute
    {
        public AssertionConditionType ConditionType { get; private set; }
        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            ConditionType = conditionType;
        }
    }

    /// <summary>
    /// Terminates program on exit
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Method, AllowMultiple = false)]
    [Obsolete("Use [ContractAnnotation('=> halt')] instead")]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class TerminatesProgramAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Method, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class LinqTunnelAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Parameter, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class NoEnumerationAttribute : Attribute
    {
    }

    /// <summary>
    /// Indicates parameter is regular expression pattern
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Parameter, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RegexPatternAttribute : Attribute
    {
    }

    /// <summary>
    /// Inherited = true lets attribute lookups that search inheritance find this marker on
    /// subclasses of a marked class.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class XamlItemsControlAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class XamlItemBindingOfItemsControlAttribute : Attribute
    {
    }

    /// <summary>
    /// AllowMultiple = true lets one class list several tag-name and control-type pairs, one pair
    /// per application.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspChildControlTypeAttribute : Attribute
    {
        public string TagName { get; private set; }
        /// <summary>
        /// ControlType holds a Type object, so a typeof argument is checked by the compiler, unlike
        /// the type string in RazorInjectionAttribute.
        /// </summary>
        public Type ControlType { get; private set; }
        public AspChildControlTypeAttribute(string tagName, Type controlType)
        {
            TagName = tagName;
            ControlType = controlType;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Property, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspDataFieldAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Method | AttributeTargets.Property, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspDataFieldsAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspMethodPropertyAttribute : Attribute
    {
    }

    /// <summary>
    /// Repeatable on a class, and each application names one attribute string.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Class, Inherited = true, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspRequiredAttributeAttribute : Attribute
    {
        public string Attribute { get; private set; }
        public AspRequiredAttributeAttribute(string attribute)
        {
            Attribute = attribute;
        }
    }

    /// <summary>
    /// The flag is fixed at the application site and can only be read back through
    /// CreateConstructorReferences.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, Inherited = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class AspTypePropertyAttribute : Attribute
    {
        public bool CreateConstructorReferences { get; private set; }
        public AspTypePropertyAttribute(bool createConstructorReferences)
        {
            CreateConstructorReferences = createConstructorReferences;
        }
    }

    /// <summary>
    /// Assembly-level and repeatable, so each namespace name needs its own assembly-level
    /// application.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Assembly, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorImportNamespaceAttribute : Attribute
    {
        public string Name { get; private set; }
        public RazorImportNamespaceAttribute(string name)
        {
            Name = name;
        }
    }

    /// <summary>
    /// The type is given as a string rather than a Type, so the compiler does not check that the
    /// named type exists.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Assembly, AllowMultiple = true)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorInjectionAttribute : Attribute
    {
        public string Type { get; private set; }
        public string FieldName { get; private set; }
        public RazorInjectionAttribute(string type, string fieldName)
        {
            Type = type;
            FieldName = fieldName;
        }
    }

    [AttributeUsageAttribute(AttributeTargets.Method)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorHelperCommonAttribute : Attribute
    {
    }

    /// <summary>
    /// Only one per property, and like the other argumentless markers here, only its presence is
    /// recorded.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.Property, AllowMultiple = false)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorLayoutAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Method)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorWriteLiteralMethodAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Method)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorWriteMethodAttribute : Attribute
    {
    }

    [AttributeUsageAttribute(AttributeTargets.Parameter)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class RazorWriteMethodParameterAttribute : Attribute
    {
    }

    /// <summary>
    /// Usable on any target. The class name has no Attribute suffix, so it is applied as
    /// [NoReorder], and [NoReorderAttribute] would not resolve.
    /// </summary>
    [AttributeUsageAttribute(AttributeTargets.All)]
    [System.Diagnostics.Conditional("JETBRAINS_ANNOTATIONS")]
    public sealed class NoReorder : Attribute
    {
    }
}
