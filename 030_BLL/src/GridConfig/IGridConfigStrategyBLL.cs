using Entity;
using System;
using System.Collections.Generic;

namespace BLL.GridConfig
{
    /// <summary>
    /// A screen whose grid layout is exported and imported with the branch's settings
    /// (GridConfigStrategyBLL): its name in the file, the enum of its windows, the fields of the
    /// window in TipoGridConfig, and how an imported block of fields is saved.
    /// </summary>
    public interface IGridConfigStrategyBLL
    {
        Enum TipoGridConfig { get; set; }

        string Nome { get; }

        Type enumType();

        List<LayoutImpressaoField> getGridConfigFields();

        string getExportString();

        void Import(List<LayoutImpressaoField> layoutImpressaoFields);
    }
}
