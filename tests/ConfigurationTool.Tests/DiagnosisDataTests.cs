/*
 * Exercises TMWebDiagnosisDataGenerator, which writes a zip of diagnosis data for a backend
 * folder. The constructor gives every test a fresh TestInstallation with two backend log files,
 * one of them dated 30 days back, and logs one line through the tool's logger. GenerateAsync then
 * sets the zip path and the backend folder, runs the generator and returns the entry names. Each
 * test therefore only chooses what to include and checks the names or the text of one entry.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using IXSALIA.Library.Utils.Logging;
using IXSALIA.TMWeb.Shared.DiagnosisData;
using IXSALIA.TMWeb.Shared.DiagnosisData.Model;
using Xunit;

namespace ConfigurationTool.Tests
{
    public class DiagnosisDataTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own installation
        /// folders.
        /// </summary>
        private readonly TestInstallation test = new TestInstallation();

        public DiagnosisDataTests()
        {
            var logs = test.Backend.CreateSubdirectory("Logs");
            File.WriteAllText(Path.Combine(logs.FullName, "backend.log"), "backend line");
            File.WriteAllText(Path.Combine(logs.FullName, "old.log"), "old line");
            // Back-dating old.log lets the date-frame test tell the two files apart by their last
            // write time.
            File.SetLastWriteTime(Path.Combine(logs.FullName, "old.log"), DateTime.Now.AddDays(-30));
            // Logs a line through the tool's own logging so that the zip has a
            // ConfigurationTool.log to include.
            LoggingFactory.CreateLogger<DiagnosisDataTests>().Info("tool line");
        }

        [Fact]
        public async Task ZipHoldsBackendLogsToolLogAndSystemInformation()
        {
            // Only system information is requested; the database sample is not, so no
            // database-sample.txt is expected.
            var entries = await GenerateAsync(new DiagnosisDataZipFileGenerationSettingsDto { IsAddingSystemInformation = true });

            Assert.Contains("Backend Logs/backend.log", entries);
            Assert.Contains("Backend Logs/old.log", entries);
            Assert.Contains("Configuration Tool Logs/ConfigurationTool.log", entries);
            Assert.Contains("system-information.txt", entries);
            Assert.DoesNotContain("database-sample.txt", entries);
        }

        [Fact]
        public async Task UnreachableDatabaseWritesItsErrorAndNoSystemInformation()
        {
            var settings = new DiagnosisDataZipFileGenerationSettingsDto
            {
                IsAddingDatabaseSample = true,
                SqlConnectionStringForBackendDatabase = "Data Source=127.0.0.1,1;Initial Catalog=TMWeb;User ID=tm;Password=x;Connect Timeout=3",
            };

            var entries = await GenerateAsync(settings);

            Assert.DoesNotContain("system-information.txt", entries);
            using (var zip = ZipFile.OpenRead(settings.ZipFilePath.FullName))
            using (var reader = new StreamReader(zip.GetEntry("database-sample.txt").Open()))
            {
                Assert.StartsWith("Cannot read the database sample", reader.ReadToEnd());
            }
        }

        [Fact]
        public async Task DateFrameLeavesOutOlderLogFiles()
        {
            // The frame runs from yesterday to tomorrow: backend.log, written today, falls inside
            // it, and old.log, dated 30 days back, falls outside it.
            var entries = await GenerateAsync(new DiagnosisDataZipFileGenerationSettingsDto { DateFilter = new DateFrame(DateTime.Now.AddDays(-1), DateTime.Now.AddDays(1)) });

            Assert.Contains("Backend Logs/backend.log", entries);
            Assert.DoesNotContain("Backend Logs/old.log", entries);
        }

        [Fact]
        public async Task CancelledTokenEndsTheGeneration()
        {
            // The token is created already cancelled; ThrowsAnyAsync also accepts
            // TaskCanceledException, because it derives from OperationCanceledException.
            var settings = new DiagnosisDataZipFileGenerationSettingsDto { ZipFilePath = new FileInfo(Path.Combine(test.Root.FullName, "cancelled.zip")), BackendPath = test.Backend };

            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => new TMWebDiagnosisDataGenerator().GenerateDiagnosisDataZipFileAsync(settings, new CancellationToken(true)));
        }

        private async Task<string[]> GenerateAsync(DiagnosisDataZipFileGenerationSettingsDto settings)
        {
            // Overwrites any zip path and backend folder the caller set, so every generated zip
            // lands as diagnosis.zip in the test root.
            settings.ZipFilePath = new FileInfo(Path.Combine(test.Root.FullName, "diagnosis.zip"));
            settings.BackendPath = test.Backend;

            await new TMWebDiagnosisDataGenerator().GenerateDiagnosisDataZipFileAsync(settings, CancellationToken.None);

            using (var zip = ZipFile.OpenRead(settings.ZipFilePath.FullName))
            {
                // Entry names include the folder prefix and use forward slashes, e.g. Backend
                // Logs/backend.log.
                return zip.Entries.Select(entry => entry.FullName).ToArray();
            }
        }

        /// <summary>
        /// Minimal IDateFrame that only holds the start and end passed in.
        /// </summary>
        private sealed class DateFrame : IDateFrame
        {
            public DateFrame(DateTime start, DateTime end)
            {
                Start = start;
                End = end;
            }

            public DateTime Start { get; }

            public DateTime End { get; }
        }
    }
}
