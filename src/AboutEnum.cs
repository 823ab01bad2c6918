/*
 * Declares a public enumeration with three named values.
 */
namespace CygnusAddIn {
    using System;
    public enum AboutEnum { Administrator, Console, Directory }
}
