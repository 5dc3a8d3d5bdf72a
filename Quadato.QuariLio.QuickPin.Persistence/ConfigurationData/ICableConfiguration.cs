using System;
using Quadato.QuariLio.QuickPin.Domain;

namespace Quadato.QuariLio.QuickPin.Persistence.ConfigurationData
{
    /// <summary>
    /// provides access to the data of a QuickPin cable configuration 
    /// </summary>
    public interface ICableConfiguration
    {
        /// <summary>
        /// the creation date of an initially retrieved configuration
        /// </summary>
        DateTime CreationDate { get; }

        ///<summary>
        /// defines the state of the MacroFile
        ///</summary>
        MacroFileStatus MacroFileStatus { get;}
        
        ///<summary>
        /// User description of the configuration
        ///</summary>
        string UserConfigurationDescription { get; }

        ///<summary>
        /// configuration description needed to verify if the configuration is still available
        ///</summary>
        string ConfigurationDescription { get; }

        ///<summary>
        /// contains the file name and path of the macro file
        ///</summary>
        string MacroFilePath { get; set; }

        ///<summary>
        /// internal material number
        ///</summary>
        string MaterialNumber { get; }

        ///<summary>
        /// id of the cable kind assigned by the p8 addin
        ///<remarks> the property facilitates the verification against client session configurations </remarks>
        ///</summary>
        string IdForP8 { get; }

        ///<summary>
        /// indicates if the configuration should be visible in the user session the cable configuration list 
        ///</summary>
        bool VisibleInList { get; set; }
    }
}
