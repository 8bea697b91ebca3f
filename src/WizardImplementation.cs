/*
 * Template wizard that drives an item template: RunStarted shows UserInputForm modally and copies
 * its results into the replacement tokens, then ShouldAddProjectItem decides for each template
 * file whether it is added. RunStarted must run first because it creates inputForm; the other
 * IWizard hooks do nothing.
 */
using EnvDTE;
using Microsoft.VisualStudio.TemplateWizard;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DtoWizard
{
    public class WizardImplementation : IWizard
    {
        private UserInputForm inputForm; // un objet Form d'entrée utilisateur
        
        public void BeforeOpeningFile(ProjectItem projectItem)
        {}

        public void ProjectFinishedGenerating(Project project)
        {}

        public void ProjectItemFinishedGenerating(ProjectItem projectItem)
        {}

        public void RunFinished()
        {}


        // Cette méthode est la première de Wizard
        public void RunStarted(object automationObject, Dictionary<string, string> replacementsDictionary, WizardRunKind runKind, object[] customParams)
        {
            // Example: root namespace A.B.Dto gives A.B.Dal.Models; every .Dto occurrence is
            // replaced.
            string DalNameSpace = replacementsDictionary["$rootnamespace$"].Replace(".Dto",".Dal.Models");
            string solutionDirectory = replacementsDictionary["$solutiondirectory$"];
            string FileName = replacementsDictionary["$rootname$"];
            inputForm = new UserInputForm(solutionDirectory , FileName );


            string[] tabNamespace = replacementsDictionary["$rootnamespace$"].Split('.');
            // Takes the first three namespace segments, or all of them when there are fewer.
            string parentNamespace = string.Join(".", tabNamespace, 0, Math.Min(3, tabNamespace.Length));

            // Dictionary.Add throws if a token already exists; the exception is shown in a message
            // box and the remaining tokens are not added.
            try
            {
                inputForm.ShowDialog(); // afficher le formulaire
                //insertion des résultats dans le disctionnaire de remplacement

                replacementsDictionary.Add("$GetSet$", inputForm.GetSet);
                replacementsDictionary.Add("$GetSetList$", inputForm.GetSetList);
                replacementsDictionary.Add("$GetSetSelectList$", inputForm.GetSetSelectList);
                replacementsDictionary.Add("$Table$", inputForm.TableName);
                replacementsDictionary.Add("$Colonne$", inputForm.ColumeBounds);

                replacementsDictionary.Add("$FileName$", inputForm.FileName);
                // FileName is null when the dialog was cancelled or closed, so the list and base
                // names are skipped; otherwise ClientDto gives ClientListDto and ClientBaseDto.
                if (inputForm.FileName != null)
                {
                    replacementsDictionary.Add("$FileNameList$", inputForm.FileName.Replace("Dto", "ListDto"));
                    replacementsDictionary.Add("$FileNameBase$", inputForm.FileName.Replace("Dto", "BaseDto"));
                }

                replacementsDictionary.Add("$ClassName$", inputForm.ClassName);
                replacementsDictionary.Add("$DalNameSpace$", DalNameSpace);
                replacementsDictionary.Add("$parentnamespace$", parentNamespace);
            }
            catch (Exception e)
            {
                System.Windows.Forms.MessageBox.Show(e.ToString());
            }
        }

        /// <summary>
        /// Compares the whole file name without regard to case. Every branch also needs AddItem, so
        /// nothing is added after Cancel, and files other than classlist.cs and classbase.cs follow
        /// the Dto and ListDto check box.
        /// </summary>
        public bool ShouldAddProjectItem(string filePath)
        {
            if (filePath.ToLower().Equals("classlist.cs"))
                return (inputForm.AddItem && inputForm.AddFicheAndListe);
            else if (filePath.ToLower().Equals("classbase.cs"))
                return (inputForm.AddItem && inputForm.AddSelectList);
            else
            return (inputForm.AddItem && inputForm.AddFicheAndListe);
        }
    }
}
