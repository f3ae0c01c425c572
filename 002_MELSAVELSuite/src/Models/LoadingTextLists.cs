/*
 * Holds four themed lists of loading-screen phrases: funny, debug-style status, Christmas and
 * Easter. Each is a public static mutable List<LoadingPhrase> shared by every user of the class.
 * Any code can change or replace a list, and all later readers see the change.
 */
using MELSAVEL.Common.Models;
using System.Collections.Generic;

namespace MELSAVEL.Suite.Models
{
    public class LoadingTextLists
    {
        /// <summary>
        /// Eleven general phrases, each with only PhraseText set.
        /// </summary>
        public static List<LoadingPhrase> FunnyList = new()
        {
            new LoadingPhrase { PhraseText = "Finding a post it note" },
            new LoadingPhrase { PhraseText = "Stealing the intern's pen" },
            new LoadingPhrase { PhraseText = "How do I transfer a call?" },
            new LoadingPhrase { PhraseText = "Locating the 'password book'" },
            new LoadingPhrase { PhraseText = "Drinking cold coffee" },
            new LoadingPhrase { PhraseText = "Stressing about QCPP" },
            new LoadingPhrase { PhraseText = "5pm hospital discharge" },
            new LoadingPhrase { PhraseText = "Deciphering handwriting" },
            new LoadingPhrase { PhraseText = "Picking up staples" },
            new LoadingPhrase { PhraseText = "'Borrow' DAA stock for dispense" },
            new LoadingPhrase { PhraseText = "Oh look. A paper jam" },
        };

        /// <summary>
        /// Six status-style phrases listed twice in the same order, making twelve entries. Anything
        /// that steps through the list shows each message twice.
        /// </summary>
        public static List<LoadingPhrase> DebugList = new()
        {
            new LoadingPhrase { PhraseText = "Authenticated with PHAPI"},
            new LoadingPhrase { PhraseText = "Chemist Settings Received" },
            new LoadingPhrase { PhraseText = "Checking Terminal Auth" },
            new LoadingPhrase { PhraseText = "Checking Dispense Connection" },
            new LoadingPhrase { PhraseText = "Checking DAA Connection" },
            new LoadingPhrase { PhraseText = "Loading Dashboard" },
            new LoadingPhrase { PhraseText = "Authenticated with PHAPI"},
            new LoadingPhrase { PhraseText = "Chemist Settings Received" },
            new LoadingPhrase { PhraseText = "Checking Terminal Auth" },
            new LoadingPhrase { PhraseText = "Checking Dispense Connection" },
            new LoadingPhrase { PhraseText = "Checking DAA Connection" },
            new LoadingPhrase { PhraseText = "Loading Dashboard" },
        };

        /// <summary>
        /// Eleven Christmas phrases, in story order from making the list to the final line.
        /// </summary>
        public static List<LoadingPhrase> ChristmasList = new()
        {
            new LoadingPhrase { PhraseText = "He's making a list" },
            new LoadingPhrase { PhraseText = "He's checking it twice" },
            new LoadingPhrase { PhraseText = "Naughty/Nice?" },
            new LoadingPhrase { PhraseText = "Wrapping presents" },
            new LoadingPhrase { PhraseText = "Feeding the reindeer" },
            new LoadingPhrase { PhraseText = "Polishing Rudolph's nose" },
            new LoadingPhrase { PhraseText = "Hopping in the sleigh" },
            new LoadingPhrase { PhraseText = "Leaving North pole" },
            new LoadingPhrase { PhraseText = "Sweltering in Aussie sun" },
            new LoadingPhrase { PhraseText = "Chuck some prawns on the BBQ" },
            new LoadingPhrase { PhraseText = "And doing Safety Net Dispensing" },
        };

        /// <summary>
        /// Five Easter phrases repeated once in the same order, making ten entries.
        /// </summary>
        public static List<LoadingPhrase> EasterList = new()
        {
            new LoadingPhrase { PhraseText = "Painting Easter eggs" },
            new LoadingPhrase { PhraseText = "Hiding chocolate bunnies" },
            new LoadingPhrase { PhraseText = "Eating carrots" },
            new LoadingPhrase { PhraseText = "Checking bunny tracks" },
            new LoadingPhrase { PhraseText = "Ready for an egg hunt" },

            new LoadingPhrase { PhraseText = "Painting Easter eggs" },
            new LoadingPhrase { PhraseText = "Hiding chocolate bunnies" },
            new LoadingPhrase { PhraseText = "Eating carrots" },
            new LoadingPhrase { PhraseText = "Checking bunny tracks" },
            new LoadingPhrase { PhraseText = "Ready for an egg hunt" },
        };
    }
}
