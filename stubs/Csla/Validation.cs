// Stand-in for CSLA .NET's validation rules (CSLA .NET is served by no registry here).
// Written from this repo's callers: rules per property, checked when a property changes.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Csla.Validation
{
    public delegate bool RuleHandler(object target, RuleArgs e);

    public class RuleArgs
    {
        public RuleArgs(string propertyName)
        {
            PropertyName = propertyName;
        }

        public string PropertyName { get; private set; }

        public string Description { get; set; }
    }

    public class BrokenRule
    {
        internal BrokenRule(string ruleName, RuleArgs args)
        {
            RuleName = ruleName;
            Property = args.PropertyName;
            Description = args.Description;
        }

        public string RuleName { get; private set; }

        public string Property { get; private set; }

        public string Description { get; private set; }
    }

    public class BrokenRulesCollection : IEnumerable<BrokenRule>
    {
        private readonly List<BrokenRule> _Rules = new List<BrokenRule>();

        public int Count
        {
            get { return _Rules.Count; }
        }

        internal void Remove(string ruleName, string property)
        {
            _Rules.RemoveAll(r => r.RuleName == ruleName && r.Property == property);
        }

        internal void Add(BrokenRule rule)
        {
            _Rules.Add(rule);
        }

        public IEnumerator<BrokenRule> GetEnumerator()
        {
            return _Rules.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class ValidationException : Exception
    {
        public ValidationException(string message) : base(message)
        {
        }
    }

    public class ValidationRules
    {
        private readonly object _Target;
        private readonly List<KeyValuePair<RuleHandler, RuleArgs>> _Rules = new List<KeyValuePair<RuleHandler, RuleArgs>>();
        private readonly BrokenRulesCollection _BrokenRules = new BrokenRulesCollection();

        internal ValidationRules(object target)
        {
            _Target = target;
        }

        internal bool IsValid
        {
            get { return _BrokenRules.Count == 0; }
        }

        internal BrokenRulesCollection BrokenRules
        {
            get { return _BrokenRules; }
        }

        public void AddRule(RuleHandler handler, string propertyName)
        {
            AddRule(handler, new RuleArgs(propertyName));
        }

        public void AddRule(RuleHandler handler, RuleArgs args)
        {
            _Rules.Add(new KeyValuePair<RuleHandler, RuleArgs>(handler, args));
        }

        /// <summary>
        /// This stub has no CheckRules overload without a name that runs every rule at once, as
        /// CSLA .NET's ValidationRules has.
        /// </summary>
        public void CheckRules(string propertyName)
        {
            foreach (KeyValuePair<RuleHandler, RuleArgs> rule in _Rules)
            {
                if (rule.Value.PropertyName != propertyName)
                {
                    continue;
                }
                string ruleName = rule.Key.Method.Name;
                _BrokenRules.Remove(ruleName, propertyName);
                if (!rule.Key(_Target, rule.Value))
                {
                    _BrokenRules.Add(new BrokenRule(ruleName, rule.Value));
                }
            }
        }
    }

    public static class CommonRules
    {
        public class MaxLengthRuleArgs : RuleArgs
        {
            public MaxLengthRuleArgs(string propertyName, int maxLength) : base(propertyName)
            {
                MaxLength = maxLength;
            }

            public int MaxLength { get; private set; }
        }

        public static bool StringRequired(object target, RuleArgs e)
        {
            if (string.IsNullOrEmpty(GetValue(target, e)))
            {
                e.Description = e.PropertyName + " required";
                return false;
            }
            return true;
        }

        public static bool StringMaxLength(object target, RuleArgs e)
        {
            int max = ((MaxLengthRuleArgs)e).MaxLength;
            string value = GetValue(target, e);
            if (value != null && value.Length > max)
            {
                e.Description = e.PropertyName + " can not exceed " + max + " characters";
                return false;
            }
            return true;
        }

        private static string GetValue(object target, RuleArgs e)
        {
            return Convert.ToString(target.GetType().GetProperty(e.PropertyName).GetValue(target, null));
        }
    }
}
