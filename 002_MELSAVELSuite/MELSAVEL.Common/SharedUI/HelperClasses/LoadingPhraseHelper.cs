using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MELSAVEL.Common.APICalls;
using MELSAVEL.Common.Models;
using MELSAVEL.Common.SharedUI.Services;
using Newtonsoft.Json;
using RestSharp;

namespace MELSAVEL.Common.SharedUI.HelperClasses
{
    /// <summary>The loading-screen phrases: fetched from the backend into a local file, shown from that file at the next start.</summary>
    public static class LoadingPhraseHelper
    {
        public static string PhraseFile => Path.Combine(ServiceHelpers.Logging.AppLogger.LogDirectory, "LoadingPhrases.json");

        /// <summary>Adds the backend's phrases that the file does not hold yet.</summary>
        public static void UpsertLoadingPhrases()
        {
            var phrases = ApiService.Select<List<LoadingPhrase>>(Method.Get, Chemist.LoadingPhrases);
            if (phrases == null) return;
            var local = LoadLoadingPhrasesFromFile();
            var known = new HashSet<string>(local.Select(p => p.PhraseText), StringComparer.OrdinalIgnoreCase);
            local.AddRange(phrases.Where(p => !string.IsNullOrWhiteSpace(p.PhraseText) && known.Add(p.PhraseText)));
            Directory.CreateDirectory(Path.GetDirectoryName(PhraseFile));
            File.WriteAllText(PhraseFile, JsonConvert.SerializeObject(local, Formatting.Indented));
        }

        /// <summary>The phrases in the file; empty when there is none or it cannot be read.</summary>
        public static List<LoadingPhrase> LoadLoadingPhrasesFromFile()
        {
            try
            {
                return File.Exists(PhraseFile) ? JsonConvert.DeserializeObject<List<LoadingPhrase>>(File.ReadAllText(PhraseFile)) ?? new List<LoadingPhrase>() : new List<LoadingPhrase>();
            }
            catch (Exception ex)
            {
                ServiceHelpers.Logging.AppLogger.Warning("Loading phrases file unreadable: " + ex.Message);
                return new List<LoadingPhrase>();
            }
        }
    }
}
