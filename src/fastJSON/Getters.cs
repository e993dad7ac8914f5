/*
 * Holds a member's name, its reflection getter delegate and a type value.
 */
using System;

namespace fastJSON
{
    internal struct Getters
    {
        public string Name;
        public Reflection.GenericGetter Getter;
        public Type propertyType;
    }
}
