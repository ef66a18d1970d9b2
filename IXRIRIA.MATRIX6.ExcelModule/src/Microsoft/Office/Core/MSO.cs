/*
 * Declares Office's LanguageSettings interface and MsoAppLanguageID enum as type-equivalent COM
 * types, so the program can ask Office for a language id without referencing the Office interop
 * assembly.
 */
#pragma warning disable 1591

namespace Microsoft.Office.Core {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    /// LanguageSettings Wrapper Interface
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("000C0353-0000-0000-C000-000000000046")]
    public interface LanguageSettings : _IMsoDispObj {
        
        /// <summary>
        /// IndexerName exposes the indexer as LanguageID, called by dispatch id 1, and the indexer
        /// returns the int id for the requested language setting.
        /// </summary>
        [DispId(1)]
        [System.Runtime.CompilerServices.IndexerName("LanguageID")]
        int this[[In()] Microsoft.Office.Core.MsoAppLanguageID Id] {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }

    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoAppLanguageID")]
    public enum MsoAppLanguageID {
        
        msoLanguageIDInstall = 1,
        
        msoLanguageIDUI = 2,
        
        msoLanguageIDHelp = 3,
        
        msoLanguageIDExeMode = 4,
        
        msoLanguageIDUIPrevious = 5,
    }
}
