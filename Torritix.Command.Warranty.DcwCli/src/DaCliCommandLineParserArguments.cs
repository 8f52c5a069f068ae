/*
 * Enumerations naming each switch and its value kind. Member positions line up, so long and short
 * names map one-to-one by ordinal; for example, Verbose and V are both 3.
 */
using System;

namespace Torritix.Command.Warranty.DcwCli
{
    enum CliLongParameter
    {
        Help,
        Usage,
        InputFile,
        Verbose,
        InputCfgMgrConnectionString,
        Filter,
        Wait,
        OutputConnectionString,
        ProxyUrl,
        ProxyUser,
        ProxyPwd,
        ExportFile
    }

    enum CliShortParameter
    {
        H,
        U,
        I,
        V,
        Ics,
        F,
        W,
        Ocs,
        Ps,
        Pu,
        Pd,
        E,
    }

    enum CliParameterType
    {
        Flag = 0,
        Number,
        Filename,
        String
    }
}
