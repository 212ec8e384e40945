// Stand-in for Winamp's ActiveWinamp automation; Winamp itself is a host program these machines
// lack. The playlist is the text file named by the environment variable WINAMP_PLAYLIST, one track
// a line: artist, title, album and file path separated by tabs, read afresh at each access.
using System;
using System.IO;

namespace ActiveWinamp
{
    public class Application
    {
        private int position;
        private bool paused;

        /// <summary>Throws when WINAMP_PLAYLIST is unset or its file can't be read.</summary>
        public Playlist Playlist
        {
            get { return new Playlist(File.ReadAllLines(Environment.GetEnvironmentVariable("WINAMP_PLAYLIST")), position); }
        }

        public void Skip()
        {
            Move(1);
        }

        public void Previous()
        {
            Move(-1);
        }

        public void Pause()
        {
            paused = !paused;
            Report(Playlist);
        }

        private void Move(int step)
        {
            Playlist playlist = Playlist;
            position = (position + step + playlist.Count) % playlist.Count;
            paused = false;
            Report(playlist);
        }

        private void Report(Playlist playlist)
        {
            MediaItem track = playlist[position];
            Console.WriteLine("winamp: " + (paused ? "paused " : "playing ") + (position + 1) + ": " + track.Artist + " - " + track.Title);
        }
    }

    public class Playlist
    {
        private readonly string[] lines;

        internal Playlist(string[] lines, int position)
        {
            this.lines = lines;
            Position = position;
        }

        public int Position { get; private set; }

        internal int Count
        {
            get { return lines.Length; }
        }

        public MediaItem this[int position]
        {
            get { return new MediaItem(lines[position].Split('\t')); }
        }
    }

    public class MediaItem
    {
        private readonly string[] fields;

        internal MediaItem(string[] fields)
        {
            this.fields = fields;
        }

        public string Artist { get { return fields[0]; } }
        public string Title { get { return fields[1]; } }
        public string Album { get { return fields[2]; } }
        public string Filename { get { return fields[3]; } }
    }
}
