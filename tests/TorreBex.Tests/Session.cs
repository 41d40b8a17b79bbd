using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using HeadlessPhone;
using Microsoft.AspNetCore.Builder;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TorreBex.Tests
{
    /// <summary>
    /// The news server on a copy of its articles.json, and the phone on a data folder of its own,
    /// as a user starts them; the phone's prints are kept in Printed.
    /// </summary>
    public sealed class Session : IDisposable
    {
        readonly WebApplication server;
        readonly StringWriter printed = new StringWriter();
        Phone phone;

        public Session()
        {
            DataFile = Path.GetTempFileName();
            File.Copy(Path.Combine(AppContext.BaseDirectory, "articles.json"), DataFile, true);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            server = NewsServer.NewsServer.Create(new[] { "--urls", url, "--data", DataFile });
            server.StartAsync().Wait();
            Environment.SetEnvironmentVariable("TORREBEX_API", url);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Directory.CreateTempSubdirectory().FullName);
            Console.SetOut(printed);
            Restart();
        }

        public string DataFile { get; }

        public string Screen { get; private set; }

        public string Printed => printed.ToString();

        /// <summary>
        /// The view model of the page on screen.
        /// </summary>
        public T ViewModel<T>() => (T)((Shell)Application.Current.MainPage).CurrentPage.BindingContext;

        /// <summary>
        /// Each gradient on the page on screen has its stops within 0 to 1 and in order, as Android draws them.
        /// </summary>
        public void AssertGradientsInOrder()
        {
            var gradients = Gradients(((Shell)Application.Current.MainPage).CurrentPage).ToList();
            Assert.NotEmpty(gradients);
            Assert.All(gradients, stops => Assert.Equal(stops.Select(s => Math.Clamp(s, 0, 1)).OrderBy(s => s), stops));
        }

        static IEnumerable<float[]> Gradients(Element element) =>
            (element is VisualElement { Background: GradientBrush brush } ? new[] { brush.GradientStops.Select(s => s.Offset).ToArray() } : new float[0][])
            .Concat(((IElementController)element).LogicalChildren.SelectMany(Gradients));

        /// <summary>
        /// Starts the phone again, on the same data folder.
        /// </summary>
        public string Restart()
        {
            phone?.Dispose();
            phone = new Phone();
            return Screen = phone.Start();
        }

        public string Run(params string[] commands)
        {
            foreach (var command in commands)
                Screen = phone.Run(command);
            return Screen;
        }

        /// <summary>
        /// Taps the numbered element that shows the text, or holds it.
        /// </summary>
        public string Tap(string text)
        {
            var lines = Screen.Split('\n');
            var line = Array.FindIndex(lines, l => l.Contains(text));
            Assert.True(line >= 0, $"no \"{text}\" on the screen:\n{Screen}");
            while (!lines[line].StartsWith("["))
                line--;
            return Run("tap " + Regex.Match(lines[line], @"\d+").Value);
        }

        /// <summary>
        /// Publishes an article: the server reads its data file on every request.
        /// </summary>
        public void Publish(string id, string title, string publishDate)
        {
            var articles = JsonNode.Parse(File.ReadAllText(DataFile)).AsArray();
            articles.Add(new JsonObject
            {
                ["id"] = id,
                ["title"] = title,
                ["content"] = "<p>" + title + "</p>",
                ["url"] = "https://news.example/" + id,
                ["publishDate"] = publishDate,
                ["source"] = new JsonObject { ["name"] = "Pixel Wire" }
            });
            File.WriteAllText(DataFile, articles.ToJsonString());
        }

        /// <summary>
        /// The titles of the list's items on screen, in order.
        /// </summary>
        public string[] Titles() => Regex.Matches(Screen, @"-- item \d+\n\[\d+\] ArticleCell\nLabel: (.*)").Select(m => m.Groups[1].Value).ToArray();

        /// <summary>
        /// Fails the test when the app threw on the phone.
        /// </summary>
        public void Dispose()
        {
            phone.Dispose();
            Assert.DoesNotContain("error:", Printed);
            server.DisposeAsync().AsTask().Wait();
            Console.SetOut(new StreamWriter(Console.OpenStandardOutput()) { AutoFlush = true });
        }
    }
}
