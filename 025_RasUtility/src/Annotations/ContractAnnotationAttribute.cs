using System;

namespace RasUtility.Annotations
{
    /// <summary>
    /// Describes dependency between method input and output
    /// 
    /// <para>
    /// Function Definition Table syntax:
    /// </para>
    /// <list type="table">
    ///   <item>
    ///     <description><c>FDT</c> ::= <c>FDTRow [;FDTRow]*</c></description>
    ///   </item>
    ///   <item>
    ///     <description><c>FDTRow</c> ::= <c>Input =&gt; Output | Value</c></description>
    ///   </item>
    ///   <item>
    ///     <description><c>Input</c> ::= <c>ParameterName: Value [, Input]*</c></description>
    ///   </item>
    ///   <item>
    ///     <description><c>Output</c> ::= <c>[ParameterName: Value]* {halt|stop|void|nothing|Value} [, Output]*</c></description>
    ///   </item>
    ///   <item>
    ///     <description><c>Value</c> ::= <c>true | false | null | notnull | canbenull</c></description>
    ///   </item>
    /// </list>
    /// 
    /// <para>
    /// If method has single input parameter, it's name could be omitted.<br/>
    /// Using <c>halt</c> (or <c>void</c>/<c>nothing</c>, which is the same)
    /// for method output means that the methos doesn't return normally.<br/>
    /// <c>canbenull</c> annotation is only applicable for output parameters.<br/>
    /// You can use multiple <c>[ContractAnnotation]</c> for each FDT row,
    /// or use single attribute with rows separated by semicolon.<br/>
    /// </para>
    /// 
    /// <example><list type="bullet">
    ///   <item>
    ///     <term><code>[ContractAnnotation("=&gt; halt")]</code></term>
    ///     <description>method terminates control flow in case of calls with any argument values</description>
    ///     
    ///   </item>
    ///   <item>
    ///     <term><code>[ContractAnnotation("s:null => true")]</code></term>
    ///     <description>method returns true, if its parameter <c>s</c> is null</description>
    ///     
    ///   </item>
    ///   <item>
    ///     <term><code>[ContractAnnotation("s:null=&gt;true; =&gt;false")]</code></term>
    ///     <description>method returns true if string parameter <c>s</c> is null, and returns false otherwise</description>
    ///   </item>
    ///   <item>
    ///     <term><code>[ContractAnnotation("=&gt; true, result: notnull; =&gt; false, result: null")]</code></term>
    ///     <description>method returns true and provides non-`null` value via out-parameter,
    ///       or returns false and provides `null` value via out-parameter</description>
    ///       
    ///   </item>
    ///   <item>
    ///     <term><code>[ContractAnnotation("about: true =&gt; throws")]</code></term>
    ///     <description>method throws an exception if <c>about</c> is true; otherwise it returns normally</description>
    ///   </item>
    ///   
    /// </list></example>
    /// 
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class ContractAnnotationAttribute : Attribute
    {
        /// <summary>
        /// Same as passing forceFullStates as false.
        /// </summary>
        public ContractAnnotationAttribute([NotNull] string contract)
          : this(contract, false)
        {
        }

        public ContractAnnotationAttribute([NotNull] string contract, bool forceFullStates)
        {
            Contract = contract;
            ForceFullStates = forceFullStates;
        }

        /// <summary>
        /// The raw table text, using semicolons between rows and "=&gt;" between input and output.
        /// </summary>
        public string Contract { get; private set; }

        public bool ForceFullStates { get; private set; }
    }
}
