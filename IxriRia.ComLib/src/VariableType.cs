/*
 * Two values: Numberic = 0, which is the default, and String = 1.
 */
using System;

namespace IxriRia.ComLib
{
    public enum VariableType
    {
        Numberic = 0,
        String = 1
    }
}
