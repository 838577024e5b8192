/*
 * Holds the translatable interface texts. Languages keeps one AppTexts entry per language and
 * takes its loading and saving behaviour from its XmlConfigBase base class. Each AppTexts instance
 * is a flat set of strings for one language.
 */
using System;
using System.Collections.Generic;
using System.Resources;
using System.Xml.Serialization;
using Britelio.Xml;

namespace PBrowser
{
    public class Languages : XmlConfigBase<Languages>
    {
        public List<AppTexts> AppTextTranslations { get; set; }

        public Languages()
        {
            // The list starts empty rather than null, so callers can enumerate it without a null
            // check.
            AppTextTranslations = new List<AppTexts>();
        }
    }

    public class AppTexts
    {
        public string Language { get; set; }
        public string About { get; set; }
        public string AboutDescription { get; set; }
        public string Version { get; set; }

        /// <summary>
        /// BrowserControl writes this text before the URL in the status label, as "NavigatingTo
        /// url...".
        /// </summary>
        public string NavigatingTo { get; set; }
        public string ProxyError { get; set; }

        public string TooltipGoBack { get; set; }
        public string TooltipGoForward { get; set; }
        public string TooltipReload { get; set; }
        public string TooltipStop { get; set; }
        public string TooltipGo { get; set; }
        public string TooltipClose { get; set; }
    }
}
