/*
 * Template for the list class: the wizard fills $FileNameList$ and $GetSetList$.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace $rootnamespace$
{
    public class $FileNameList$
    {
$GetSetList$
    }
}
