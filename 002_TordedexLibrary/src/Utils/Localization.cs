/*
 * Keeps one shared set of language dictionaries and turns text keys into text for the current
 * culture. It falls back to the default culture's dictionary, and then to the key itself. Each
 * culture setter looks up its matching dictionary only at the moment it is set, so dictionaries
 * must be added before the cultures are assigned. Changing CurrentCulture raises CultureChanged
 * with the old and the new culture.
 */
using System.Collections.Generic;
using System.Globalization;
using Tordedex.Library.Extensions;

namespace Tordedex.Library.Utils
{
  /// <summary>
  ///   Util for manage translations
  /// </summary>
  public class Localization
  {
    #region Singleton

    /// <summary>
    /// Created on the first call to GetInstance and shared after that; the constructor is
    /// protected, so other code reaches the instance only through GetInstance or a subclass.
    /// </summary>
    private static Localization _instance;

    #endregion Singleton

    public event CultureChangedEventHandler CultureChanged;

    #region Language

    private CultureInfo _defaultCulture;

    public CultureInfo DefaultCulture
    {
      get { return _defaultCulture; }
      set
      {
        // An equal culture returns early, so assigning the same culture again after adding a
        // dictionary does not refresh the cached one.
        if (Equals(value, _defaultCulture))
          return;

        _defaultCulture = value;
        // Find returns the first dictionary whose Culture equals the new value, or null when none
        // matches; Translate then has no default fallback.
        _defaultLanguageDictionary = LanguageDictionaries.Find(dictionary => Equals(dictionary.Culture, _defaultCulture));
      }
    }

    private CultureInfo _currentCulture;

    public CultureInfo CurrentCulture
    {
      get { return _currentCulture; }
      set
      {
        if (Equals(value, _currentCulture))
          return;
        var old = _currentCulture;
        _currentCulture = value;
        // Null when no dictionary matches, in which case Translate reads only the default
        // dictionary.
        _activeLanguageDictionary = LanguageDictionaries.Find(dictionary => Equals(dictionary.Culture, _currentCulture));
        // Raised after both the field and the cached dictionary are updated, so handlers calling
        // Translate get the new language; old is null on the first assignment.
        OnCultureChanged(old);
      }
    }

    private LanguageDictionary _defaultLanguageDictionary;
    private LanguageDictionary _activeLanguageDictionary;

    #endregion Language

    public List<LanguageDictionary> LanguageDictionaries { get; private set; }

    /// <summary>
    ///   Constructor by default
    /// </summary>
    protected Localization()
    {
      LanguageDictionaries = new List<LanguageDictionary>();
    }

    /// <summary>
    ///   Singleton creator
    /// </summary>
    /// <returns></returns>
    public static Localization GetInstance()
    {
      return _instance ?? (_instance = new Localization());
    }

    /// <summary>
    ///   Class that map a key with a language
    /// </summary>
    public class LanguageDictionary
    {
      public string Locale;
      public CultureInfo Culture;

      private readonly Dictionary<string, string> _keyValueMap;

      /// <summary>
      ///   Constructor by default
      /// </summary>
      /// <param name="culture"></param>
      public LanguageDictionary(CultureInfo culture)
      {
        Culture = culture;
        // Culture must not be null, or reading CompareInfo throws.
        Locale = Culture.CompareInfo.Name;
      }

      /// <summary>
      ///   Create a LanguageDictionary with a predefined language
      /// </summary>
      /// <param name="culture"></param>
      /// <param name="keyValueMap"></param>
      public LanguageDictionary(CultureInfo culture, Dictionary<string, string> keyValueMap)
        : this(culture)
      {
        _keyValueMap = keyValueMap;
      }

      /// <summary>
      ///   Search if key exist
      /// </summary>
      /// <param name="key"></param>
      /// <returns>boolean</returns>
      public bool Contains(string key)
      {
        // A dictionary built with the one-argument constructor has no map, so it contains no key.
        return _keyValueMap != null && _keyValueMap.ContainsKey(key);
      }

      /// <summary>
      ///   Return the value of the key else the key
      /// </summary>
      /// <param name="key"></param>
      /// <returns></returns>
      public string this[string key]
      {
        // A missing key comes back unchanged, e.g. looking up "title" with no entry returns
        // "title".
        get { return Contains(key) ? _keyValueMap[key] : key; }
      }
    }

    /// <summary>
    ///   Add a LanguageDictionary into localisation
    /// </summary>
    /// <param name="dict"></param>
    public void AddLanguageDictionary(LanguageDictionary dict)
    {
      // LanguageDictionary does not override equality, so this only blocks adding the same
      // instance twice; two dictionaries for one culture can both be listed, and the setters use
      // the one added first.
      if (!LanguageDictionaries.Contains(dict))
        LanguageDictionaries.Add(dict);
    }

    /// <summary>
    ///   Call when the culture change
    /// </summary>
    private void OnCultureChanged(CultureInfo old)
    {
      var handler = CultureChanged;
      if (handler != null)
        handler(old, CurrentCulture);
    }

    /// <summary>
    ///   Translate a key into the current language
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public string Translate(string key)
    {
      var value = key;
      if(_activeLanguageDictionary == null && _defaultLanguageDictionary == null)
        return key;
      // The active dictionary wins; the default one is read only when the active one is missing or
      // lacks the key.
      if (_activeLanguageDictionary != null && _activeLanguageDictionary.Contains(key))
        value = _activeLanguageDictionary[key];
      else if (_defaultLanguageDictionary != null && _defaultLanguageDictionary.Contains(key))
        value = _defaultLanguageDictionary[key];

      return value;
    }

    /// <summary>
    ///   Translate a key into the current language with search and replace some string
    /// </summary>
    /// <param name="key"></param>
    /// <param name="searchReplaceMap"></param>
    /// <returns></returns>
    public string Translate(string key, Dictionary<string, string> searchReplaceMap)
    {
      var value = Translate(key);

      // The translated text, or the key itself when no translation exists, is passed with the map
      // to the Replace extension.
      return value.Replace(searchReplaceMap);
    }
  }
}
