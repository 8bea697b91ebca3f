// Plays Visual Studio's part in adding the Dto item, and no more: reads the .vstemplate, runs the wizard
// (which opens the dialog), then writes each file the wizard keeps, every $parameter$ replaced.
// Usage: mono Example.exe TEMPLATE.vstemplate SOLUTION_FOLDER/ OUTPUT_FOLDER
// SOLUTION_FOLDER keeps its trailing separator: the wizard takes Path.GetDirectoryName of it as the
// folder that the .sln's relative project paths start from.
using DtoWizard;
using Microsoft.VisualStudio.TemplateWizard;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace Example
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            string template = args[0];
            Dictionary<string, string> replacements = new Dictionary<string, string>
            {
                { "$rootnamespace$", "Demo.Api.Dto" },
                { "$solutiondirectory$", args[1] },
                { "$rootname$", "Dto.cs" },
            };
            IWizard wizard = new WizardImplementation();
            wizard.RunStarted(null, replacements, WizardRunKind.AsNewItem, new object[0]);

            XNamespace ns = "http://schemas.microsoft.com/developer/vstemplate/2005";
            Directory.CreateDirectory(args[2]);
            foreach (XElement item in XDocument.Load(template).Descendants(ns + "ProjectItem"))
            {
                if (!wizard.ShouldAddProjectItem(item.Value))
                    continue;
                string text = File.ReadAllText(Path.Combine(Path.GetDirectoryName(template), item.Value));
                string target = (string)item.Attribute("TargetFileName");
                foreach (KeyValuePair<string, string> parameter in replacements)
                {
                    text = text.Replace(parameter.Key, parameter.Value);
                    target = target.Replace(parameter.Key, parameter.Value);
                }
                string path = Path.Combine(args[2], target);
                File.WriteAllText(path, text);
                Console.WriteLine(path);
            }
            wizard.RunFinished();
        }
    }
}
