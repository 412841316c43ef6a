/*
 * Holds a field's name, its value type and whether it is required. All three are set once in the
 * constructor and are then only read through the getters.
 */
using System;

    public sealed class FieldDescriptor
    {
        private readonly String _Name;
        private readonly Type _ValueType;
        private readonly Boolean _IsRequired;
        /// <summary>
        /// The required flag comes first, ahead of the name, so callers passing positional
        /// arguments must keep that order.
        /// </summary>
        public FieldDescriptor(Boolean isRequired, String name, Type valueType)
        {
            _IsRequired = isRequired;
            _Name = name;
            _ValueType = valueType;
        }
        public String GetName()
        {
            var @this = this;
            return @this._Name;
        }

        public Type GetValueType()
        {
            var @this = this;
            return @this._ValueType;
        }

        public Boolean GetIsRequired()
        {
            var @this = this;
            return @this._IsRequired;
        }
    }
