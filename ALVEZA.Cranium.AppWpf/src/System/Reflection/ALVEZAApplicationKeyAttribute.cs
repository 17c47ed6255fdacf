/*
 * Assembly-level attribute holding an application key string. CreateClient reads it from the entry
 * assembly and sends it as a cookie.
 */
using ALVEZA.Cranium.AppWpf.Classes;
using System;

namespace System.Reflection
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false)]
    [System.Runtime.InteropServices.ComVisible(true)]
    public sealed class ALVEZAApplicationKeyAttribute : Attribute
    {
        public String Key { get; private set; }
        public ALVEZAApplicationKeyAttribute(String guid)
        {
            Key = guid;
        }
    }
}
