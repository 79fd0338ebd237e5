namespace Plugin.Extension
{
	/// <summary>
	/// Константы
	/// </summary>
	public static class Consts
	{
		/// <summary>
		/// ID модуля плагина.
		/// </summary>
		public const int PluginLicenseModuleId = 21016318;
		
		/// <summary>
		/// Ссылка для отправки алертов в Sentry.
		/// </summary>
		public const string SentryDsn = "https://SENTRY_PUBLIC_KEY@sentry.example/37";
		
		/// <summary>
		/// Ссылка для отправки логов в ElasticSearch.
		/// </summary>
		public const string ElkUrl = "https://logs.example";

		/// <summary>
		/// Версия релиза.
		/// </summary>
		public const string ReleaseVersion = "1.1.13.1";
		
		/// <summary>
		/// Тип релиза.
		/// </summary>
		public const string ReleaseType = "dev";
		
		/// <summary>
		/// Название проекта.
		/// </summary>
		public const string ProjectName = "iiko-cancel";
		
		/// <summary>
		/// Название плагина.
		/// </summary>
		public const string PluginName = "CancelPlugin";
		
		/// <summary>
		/// Источник логов.
		/// </summary>
		public const string SourceName = "iiko-cancel-plugin";
		
		/// <summary>
		/// Выполнение действий через сотрудника.
		/// </summary>
		public const string IikoUserPin = "IIKO_USER_PIN";
	}
}
