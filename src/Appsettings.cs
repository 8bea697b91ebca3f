/*
 * Finds the connection string for the solution's api project. It reads the first .sln file in the
 * directory, locates the api.csproj entry and resolves that project's folder relative to the
 * solution. From appsettings.Development.local.json in that folder it reads
 * ConnectionStrings:DefaultConnectionString and decrypts it with the file's ContextKey. Every
 * failure inside the try is written to the console and ends in an empty string.
 */
using Newtonsoft.Json.Linq;
using System;
using System.IO;
using System.Linq;

namespace DtoWizard
{


    public static class Appsettings
    {

        public static string GetConnextionString(string solutionDirectory)
        {
            // This runs outside the try, so a missing directory throws to the caller; with no .sln
            // file, solutionFile is null and the read below throws into the catch, giving an empty
            // string.
            string[] solutionFiles = Directory.GetFiles(solutionDirectory, "*.sln");
            string solutionFile = solutionFiles.FirstOrDefault();
            string projectFileName = "api.csproj";
            string jsonFileName = "appsettings.Development.local.json";

            try
            {
                string[] lines = File.ReadAllLines(solutionFile);

                // The file name must follow a folder separator, so that webapi.csproj is not taken.
                string projectLine = lines.FirstOrDefault(line => line.ToLower().Replace('/', '\\').Contains('\\' + projectFileName));
                if (projectLine == null)
                {
                    foreach (var line in lines)
                    {
                        Console.WriteLine(line);
                    }
                    Console.WriteLine("Le projet {0} n'a pas été trouvé dans la solution.", projectFileName);
                    return "";
                }

                // For an entry such as "..\Api\api.csproj", valDebut points at the second dot and
                // valFin at "csproj", so cheminRelatif is ".\Api\api." and the rebuilt path is
                // "..\Api\api.csproj". The lowercased copy is used only for matching; the
                // substring comes from the original line.
                int valDebut = projectLine.IndexOf("..") + 1; // premier caractère après le chemin relatif
                int valFin = projectLine.LastIndexOf("csproj"); // dernier caractère avant le chemin relatif
                string cheminRelatif = projectLine.Substring(valDebut, valFin - valDebut); // extrait le chemin relatif
                // The relative path is resolved from the folder that holds the .sln file.
                string cheminDossierSolution = Path.GetDirectoryName(solutionFile);
                string projectFilePath = Path.Combine(cheminDossierSolution, '.' + cheminRelatif + "csproj");
                string cheminDossierProjet = Path.GetDirectoryName(projectFilePath);
                string jsonFile = Path.Combine(cheminDossierProjet, jsonFileName);

                if (File.Exists(jsonFile))
                {
                    string json = File.ReadAllText(jsonFile);
                    JObject jsonData = JObject.Parse(json);
                    string defaultConnectionString = jsonData["ConnectionStrings"]?["DefaultConnectionString"]?.ToString();
                    string contextKey = jsonData["ContextKey"]?.ToString();

                    if (defaultConnectionString != null)
                    {
                        // A null ContextKey makes Decrypt fall back to the machine name, and a
                        // value without the cipher- prefix is returned as it is.
                        return defaultConnectionString.Decrypt(contextKey);
                    }
                    else
                    {
                        Console.WriteLine("La clé DefaultConnectionString n'a pas été trouvée dans le fichier JSON.");
                    }
                }
                else
                {
                    Console.WriteLine("Le fichier {0} n'a pas été trouvé dans le répertoire du projet.", jsonFileName);
                }
            }
            catch (Exception ex)
            {
    
                Console.WriteLine("Une erreur s'est produite : " + ex.Message);
            }

            return "";
        }
    }

}
