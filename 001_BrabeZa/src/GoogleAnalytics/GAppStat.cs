using System;
using System.Text;
using System.Net;
using System.Net.NetworkInformation;

namespace GoogleAnalytics
{
    /// <summary>
    /// Базовый класс отсылки коммуникаций приложения на ГОО-ГЛЕ-АНАЛИТИКУ
    /// </summary>
    public abstract class GACRequestApp : GACRequestCommon
    {
        protected readonly string _appName;
        
        protected readonly string _appVersion;
        
        protected readonly string _clientOS;
        
        protected readonly string _systemLanguage;
        
        protected readonly string _screenResolution;

        /// <summary>
        /// Конструктор базового класса коммуникаций
        /// </summary>
        /// <param name="trackingID">ИД Трэк</param>
        /// <param name="clientID">ИД Клиента</param>
        /// <param name="appName">Название приложения</param>
        /// <param name="appVersion">Версия приложения</param>
        /// <param name="clientOS">ОС клиента</param>
        /// <param name="systemLanguage">Язык системы</param>
        /// <param name="screenResolution">Разрешение экрана</param>
        /// <param name="proxy">Прокси для отсылки</param>
        public GACRequestApp(string trackingID, string clientID, string appName, string appVersion,
            string clientOS, string systemLanguage, string screenResolution, WebProxy proxy = null)
            : base(trackingID, clientID, proxy)
        {
            // These fields must be assigned before AddAppParameters reads them.
            _appName = appName;
            _appVersion = appVersion;
            _clientOS = clientOS;
            _systemLanguage = systemLanguage;
            _screenResolution = screenResolution;
            // Runs after the base constructor has added v, tid and cid and set the user agent to
            // empty, so the agent built here is the one used.
            AddAppParameters();
        }

        /// <summary>
        /// Отсылаемые данные
        /// </summary>
        /// <param name="isSended">Были ли данные отосланы</param>
        /// <returns>Строка для отладки</returns>
        public override StringBuilder GetDumpString(bool isSended)
        {
            // The dump prints only an and av beyond the common lines; sr and ul are sent but not
            // shown.
            StringBuilder sb = base.GetDumpString(isSended);
            sb.AppendLine(string.Format("App name:\t\"an\"\t{0}", _appName));
            sb.AppendLine(string.Format("App version:\t\"av\"\t{0}", _appVersion));
            return sb;
        }

        private void AddAppParameters()
        {
            // Adds the keys an, av, sr and ul. Any later Add of one of these keys throws.
            _parameters.Add("an", _appName);
            _parameters.Add("av", _appVersion);
            _parameters.Add("sr", _screenResolution);
            _parameters.Add("ul", _systemLanguage);
            // clientOS goes only into the User-Agent. For example, name "X", version "2.0" and OS
            // "Win" give "X/2.0 (Win)".
            _userAgent = string.Format("{0}/{1} ({2})", _appName, _appVersion, _clientOS);
        }
    }

    /// <summary>
    /// Отсылка коммуникации экрана приложения на ГООГЛЕ-АНАЛИТИКУ
    /// </summary>
    public class GACRAppScreen : GACRequestApp
    {
        private readonly string _screenName;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="trackingID">ИД Трэк</param>
        /// <param name="clientID">ИД Клиента</param>
        /// <param name="appName">Название приложения</param>
        /// <param name="appVersion">Версия приложения</param>
        /// <param name="clientOS">ОС клиента</param>
        /// <param name="systemLanguage">Язык системы</param>
        /// <param name="screenResolution">Разрешение экрана</param>
        /// <param name="screenName">Имя показываемого экрана</param>
        /// <param name="proxy">Прокси для отсылки</param>
        public GACRAppScreen(string trackingID, string clientID, string appName, string appVersion,
            string clientOS, string systemLanguage, string screenResolution, string screenName, WebProxy proxy = null)
            : base(trackingID, clientID, appName, appVersion, clientOS, systemLanguage, screenResolution, proxy)
        {
            // _hitType must be set before AddScreenParameters reads it.
            _hitType = "appview";
            _screenName = screenName;
            AddScreenParameters();
        }

        /// <summary>
        /// Отсылаемые данные
        /// </summary>
        /// <param name="isSended">Были ли данные отосланы</param>
        /// <returns>Строка для отладки</returns>
        public override StringBuilder GetDumpString(bool isSended)
        {
            StringBuilder sb = base.GetDumpString(isSended);
            // The header is inserted at the front, so the dump reads header, common lines, app
            // lines, then screen lines. The time is UTC, and isSended only picks the word "sended"
            // or "failed".
            sb.Insert(0, string.Format("\r\n========={0} APP_SCREEN {1}===================\r\n", DateTime.Now.ToUniversalTime(), isSended ? "sended" : "failed") );
            sb.AppendLine(string.Format("Hit type:\t\"t\"\t{0}", _hitType));
            sb.AppendLine(string.Format("Screen name:\t\"cd\"\t{0}", _screenName));
            sb.AppendLine(string.Format("================================================================"));
            return sb;
        }

        private void AddScreenParameters()
        {
            _parameters.Add("t", _hitType);
            // The screen name is sent under the key cd, and the hit type under t.
            _parameters.Add("cd", _screenName);
        }
    }

    /// <summary>
    /// Отсылка коммуникации загрузки приложения на ГООГЛЕ-АНАЛИТИКУ
    /// </summary>
    public class GACRAppTiming : GACRequestApp
    {
        private readonly string _category;
        
        private readonly string _variable;
        
        private readonly string _label;
        
        private readonly int _time;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="trackingID">ИД Трэк</param>
        /// <param name="clientID">ИД Клиента</param>
        /// <param name="appName">Название приложения</param>
        /// <param name="appVersion">Версия приложения</param>
        /// <param name="clientOS">ОС клиента</param>
        /// <param name="systemLanguage">Язык системы</param>
        /// <param name="screenResolution">Разрешение экрана</param>
        /// <param name="category">Категория загрузки</param>
        /// <param name="time">Время загрузки</param>
        /// <param name="proxy">Прокси для отсылки</param>
        /// <param name="variable">Переменная загрузки</param>
        /// <param name="label">Метка загрузки</param>
        public GACRAppTiming(string trackingID, string clientID, string appName, string appVersion,
            string clientOS, string systemLanguage, string screenResolution,
            string category, int time, WebProxy proxy = null, string variable = null, string label = null)
            : base(trackingID, clientID, appName, appVersion, clientOS, systemLanguage, screenResolution, proxy)
        {
            // _hitType must be set before AddTimingParameters reads it.
            _hitType = "timing";
            _category = category;
            _variable = variable;
            _label = label;
            _time = time;
            AddTimingParameters();
        }

        /// <summary>
        /// Отсылаемые данные
        /// </summary>
        /// <param name="isSended">Были ли данные отосланы</param>
        /// <returns>Строка для отладки</returns>
        public override StringBuilder GetDumpString(bool isSended)
        {
            StringBuilder sb = base.GetDumpString(isSended);
            // Same layout as the screen dump, with the APP_TIMING header.
            sb.Insert(0, string.Format("\r\n========={0} APP_TIMING {1}===================\r\n", DateTime.Now.ToUniversalTime(), isSended ? "sended" : "failed"));
            sb.AppendLine(string.Format("Hit type:\t\"t\"\t{0}", _hitType));
            sb.AppendLine(string.Format("Category:\t\"utc\"\t{0}", _category));
            // A null variable or label prints as empty text in the dump.
            sb.AppendLine(string.Format("Variable:\t\"utv\"\t{0}", _variable ?? string.Empty));
            sb.AppendLine(string.Format("Label:\t\t\"utl\"\t{0}", _label ?? string.Empty));
            sb.AppendLine(string.Format("Time:\t\t\"utt\"\t{0}", _time));
            sb.AppendLine(string.Format("================================================================"));
            return sb;
        }

        private void AddTimingParameters()
        {
            _parameters.Add("t", _hitType);
            _parameters.Add("utc", _category);
            if (!string.IsNullOrEmpty(_variable))
            {
                _parameters.Add("utv", _variable);
            }
            if (!string.IsNullOrEmpty(_label))
            {
                _parameters.Add("utl", _label);
            }
            // The time is sent as a decimal string under utt, e.g. 250 becomes "250".
            _parameters.Add("utt", _time.ToString());
        }
    }

    /// <summary>
    /// Отсылка коммуникации событий приложения на ГООГЛЕ-АНАЛИТИКУ
    /// </summary>
    public class GACRAppEvent : GACRequestApp
    {
        private readonly string _category;
        
        private readonly string _action;
        
        private readonly string _label;
        
        private readonly int _value;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="trackingID">ИД Трэк</param>
        /// <param name="clientID">ИД Клиента</param>
        /// <param name="appName">Название приложения</param>
        /// <param name="appVersion">Версия приложения</param>
        /// <param name="clientOS">ОС клиента</param>
        /// <param name="systemLanguage">Язык системы</param>
        /// <param name="screenResolution">Разрешение экрана</param>
        /// <param name="category">Категория</param>
        /// <param name="action">Действие</param>
        /// <param name="label">Метка</param>
        /// <param name="value">Значение</param>
        /// <param name="proxy">Прокси для отсылки данных</param>
        public GACRAppEvent(string trackingID, string clientID, string appName, string appVersion,
            string clientOS, string systemLanguage, string screenResolution,
            string category, int value = 1, WebProxy proxy = null, string action = null, string label = null)
            : base(trackingID, clientID, appName, appVersion, clientOS, systemLanguage, screenResolution, proxy)
        {
            // _hitType must be set before AddEventParameters reads it.
            _hitType = "event";
            _category = category;
            _action = action;
            _label = label;
            // value defaults to 1 when the caller omits it.
            _value = value;
            AddEventParameters();
        }

        /// <summary>
        /// Отсылаемые данные
        /// </summary>
        /// <param name="isSended">Были ли данные отосланы</param>
        /// <returns>Строка для отладки</returns>
        public override StringBuilder GetDumpString(bool isSended)
        {
            StringBuilder sb = base.GetDumpString(isSended);
            sb.Insert(0, string.Format("\r\n========={0} APP_EVENT {1}====================\r\n", DateTime.Now.ToUniversalTime(), isSended ? "sended" : "failed"));
            sb.AppendLine(string.Format("Hit type:\t\"t\"\t{0}", _hitType));
            sb.AppendLine(string.Format("Category:\t\"ec\"\t{0}", _category));
            sb.AppendLine(string.Format("Action:\t\t\"ea\"\t{0}", _action ?? string.Empty));
            sb.AppendLine(string.Format("Label:\t\t\"el\"\t{0}", _label ?? string.Empty));
            // The dump mirrors the sending rules: a value of zero or below prints empty, just as
            // ev is left out.
            sb.AppendLine(string.Format("Value:\t\t\"ev\"\t{0}", _value > 0 ? _value.ToString() : string.Empty));
            sb.AppendLine(string.Format("================================================================"));
            return sb;
        }

        private void AddEventParameters()
        {
            _parameters.Add("t", _hitType);
            _parameters.Add("ec", _category);
            // Action and label are sent only when non-empty, and the dump shows them as empty
            // otherwise.
            if (!string.IsNullOrEmpty(_action))
            {
                _parameters.Add("ea", _action);
            }
            if (!string.IsNullOrEmpty(_label))
            {
                _parameters.Add("el", _label);
            }
            // A zero or negative value leaves ev out entirely. For example, value 0 sends no ev,
            // and value 3 sends ev=3.
            if (_value > 0)
            {
                _parameters.Add("ev", _value.ToString());
            }
        }
    }
}
