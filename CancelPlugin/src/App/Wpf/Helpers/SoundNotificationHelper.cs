/*
 * Plays the New, Pending or Overdue wav file from App\Wpf\Resource\Sound beside the plugin
 * assembly. Each method sets the shared player's file location and calls Play, which plays
 * asynchronously, so starting a sound stops one that is still playing. An exception from setting
 * the file or playing it, such as a missing or invalid file, is logged as a warning and not
 * rethrown.
 */
namespace CancelPlugin.App.Wpf.Helpers
{
    using System;
    using System.IO;
    using System.Media;
    using System.Reflection;


    public static class SoundNotificationHelper
    {
        private static readonly string SoundFolderPath = Path.Combine(
            Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) ?? string.Empty,
            @"App\Wpf\Resource\Sound");

        /// <summary>
        /// All three methods use this one player, and each call replaces the file it loads before
        /// playing.
        /// </summary>
        private static readonly SoundPlayer Player = new SoundPlayer();

        public static void Pending()
        {
            var soundPath = Path.Combine(SoundFolderPath, "Pending.wav");
            try
            {
                Player.SoundLocation = soundPath;
                Player.Play();
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Warning(
                    ex,
                    "При воспроизведении звука {Sound} произошел сбой {ExMessage}",
                    soundPath, ex.Message);
            }
        }

        public static void New()
        {
            var soundPath = Path.Combine(SoundFolderPath, "New.wav");
            try
            {
                Player.SoundLocation = soundPath;
                Player.Play();
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Warning(
                    ex,
                    "При воспроизведении звука {Sound} произошел сбой {ExMessage}",
                    soundPath, ex.Message);
            }
        }

        public static void Overdue()
        {
            var soundPath = Path.Combine(SoundFolderPath, "Overdue.wav");
            try
            {
                Player.SoundLocation = soundPath;
                Player.Play();
            }
            catch (Exception ex)
            {
                PluginContext.Logger.Warning(
                    ex,
                    "При воспроизведении звука {Sound} произошел сбой {ExMessage}",
                    soundPath, ex.Message);
            }
        }
    }
}
