using System;
using System.IO;
using System.Reflection;
using BRIREVAN.Events;
using UnityEngine;

namespace BRIREVAN.Tests
{
    /// <summary>
    /// Runs the program as example/ does (the same scene table, frames run, typed input) on a
    /// fresh settings folder, which a restart keeps.
    /// </summary>
    public abstract class ProgramTests : IDisposable
    {
        protected readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        protected ProgramTests()
        {
            Directory.CreateDirectory(folder);
        }

        public virtual void Dispose()
        {
            Host.Reset();
            if (Products.Product.ProductCode != ProductCode.Zen)
            {
                Drop(ProductCode.Zen);
            }
            Directory.Delete(folder, true);
        }

        /// <summary>Another product starts, as the example's --product makes it.</summary>
        protected void Start(ProductCode product)
        {
            Drop(product);
            Start();
        }

        /// <summary>The product changes: the data the program keeps of the one before is dropped.</summary>
        private static void Drop(ProductCode product)
        {
            Products.Product.ProductCode = product;
            Campaigns.CampaignFactory.Reset();
            Random.SeedFactory.Clear();
            Tips.TipIO.Reset();
            Localization.LocalizedTextIO.Reset();
        }

        protected static GameManager Game => Singleton<GameManager>.Instance;

        /// <summary>The program starts on the settings folder (a fresh event manager: the campaigns
        /// of earlier runs still listen to the old one).</summary>
        protected void Start()
        {
            Host.Reset();
            typeof(EventManager).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            Host.PersistentDataPath = folder;
            Settings.DataPath = folder;
            Example.Scenes.Register();
            Example.Commands.Start();
        }

        /// <summary>The program quits and starts again on the same folder.</summary>
        protected void Restart()
        {
            Run("quit");
            Start();
        }

        protected static void Run(params string[] lines)
        {
            foreach (string line in lines)
            {
                Example.Commands.Run(line);
            }
        }
    }
}
