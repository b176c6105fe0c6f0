/*
 * Keeps one shared resource manager and a current culture in a single instance, which is created
 * on the first getInstance call. Both are exposed through RM and Culture for resource lookups, and
 * SetLanguage changes the culture by index.
 */
using System.Globalization;
using System.Resources;
using System.Reflection; 

namespace Norvavan.Tools
{
    class Language
    {
        ResourceManager rm = null;  
        CultureInfo culture = null;

        public ResourceManager RM { get { return rm; } }
        public CultureInfo Culture { get { return culture;} }
        
        static Language instance;

        /// <summary>
        /// Builds the instance on the first call and returns that same object on every later call.
        /// </summary>
        public static Language getInstance()
        {
            if (instance == null)
            {
                instance = new Language();
            }
            return instance;
        }
        
        private Language()
        {
            // Resources are read from the executing assembly under this base name, and the culture
            // starts as TR, matching index 0.
            if (rm == null) rm = new ResourceManager("Norvavan.Con2_5.Language", Assembly.GetExecutingAssembly());
            if (culture == null) culture = CultureInfo.CreateSpecificCulture("TR");
        }

        /// <summary>
        /// Only the culture changes here; RM stays the same manager.
        /// </summary>
        public void SetLanguage(int languageNo)
        {
            // Indexes 0 to 3 select TR, EN, RU and ES. Any other value, including a negative one,
            // falls back to EN, like index 1.
            switch (languageNo)
            {
                case 0:
                    culture = CultureInfo.CreateSpecificCulture("TR");
                    break;

                case 1:
                    culture = CultureInfo.CreateSpecificCulture("EN");
                    break;

                case 2:
                    culture = CultureInfo.CreateSpecificCulture("RU");
                    break;

                case 3:
                    culture = CultureInfo.CreateSpecificCulture("ES");
                    break;

                default:
                    culture = CultureInfo.CreateSpecificCulture("EN");
                    break;

            }

        }
    }
}
