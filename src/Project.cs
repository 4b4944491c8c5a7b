using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Xml;
using ReporterTrackLoader;

[XmlRootAttribute("Project", IsNullable=true)]
public class Project : IEquatable<Project>
{
    [XmlArrayAttribute()]
    public BindingList<Track> Tracks
    {
        get
        {
            return this.tracks;
        }
        set
        {
            this.tracks = value;
        }
    }

    //XML representation of files which need to check for door prevention
    //must be available during serialization only
    [XmlArray()]
    public List<String> sndTrkFiles;
    //XML representation of files of audiomessages, which could be playeed right at the door opening time
    //must be available during serializatyion only
    [XmlElement()]
    public String doorPreventFile;

    /// <summary>
    /// A project is empty when it has no routes and no door-warning file; the sound file list is
    /// not checked.
    /// </summary>
    public bool IsEmpty
    {
        get
        {
            if (this.tracks.Count > 0) return false;
            if (this.doorPreventFile != null && this.doorPreventFile != "") return false;
            return true;
        }
    }

    public Project()
    {
        this.tracks = new BindingList<Track>();
        this.sndTrkFiles = new List<String>();
    }

    //copy of the project with cloned tracks
    public object Clone()
    {
        return CopyTo(new Project());
    }

    public override int GetHashCode()
    {
        // Equal projects hold as many routes; two empty ones hold none.
        return this.tracks.Count;
    }

    //comparison with any object
    public override bool Equals(Object obj)
    {
        if (obj == null) return false;
        if (Object.ReferenceEquals(this, obj)) return true;

        if (this.GetType() != obj.GetType()) return false;
        Project proj = (Project)obj;

        return Equals(proj);
    }

    //test object value
    public bool Equals(Project cmpObj)
    {
        if (cmpObj == null) return false;
        if (object.ReferenceEquals(this, cmpObj)) return true;
        // Two empty projects count as equal even if their sound file lists differ.
        if (this.IsEmpty && cmpObj.IsEmpty) return true;

        // filename validation
        if (this.doorPreventFile != null && cmpObj.doorPreventFile != null)
        {
            // Paths are compared as full paths, ignoring case and a trailing backslash, so "a\\"
            // and "A" are equal; relative paths are resolved against the current directory.
            if (0 != String.Compare(Path.GetFullPath(this.doorPreventFile).TrimEnd('\\'), 
                                    Path.GetFullPath(cmpObj.doorPreventFile).TrimEnd('\\'),
                                    true)) 
                return false;
        }
        else if ((this.doorPreventFile != null && cmpObj.doorPreventFile == null) ||
            (this.doorPreventFile == null && cmpObj.doorPreventFile != null))
            return false;

        // containers validation
        if (this.sndTrkFiles.Count != cmpObj.sndTrkFiles.Count) return false;
        // Order matters: the same files in a different order make the projects unequal.
        for(int el = 0; el < this.sndTrkFiles.Count; el++)
        {
            // filename validation
            if (this.sndTrkFiles[el] != null && cmpObj.sndTrkFiles[el] != null)
            {
                if (0 != String.Compare(Path.GetFullPath(this.sndTrkFiles[el]).TrimEnd('\\'), 
                                        Path.GetFullPath(cmpObj.sndTrkFiles[el]).TrimEnd('\\'), true))
                    return false;
            }
            else if ((this.sndTrkFiles[el] == null && cmpObj.sndTrkFiles[el] != null) ||
                 (this.sndTrkFiles[el] != null && cmpObj.sndTrkFiles[el] == null))
                return false;
        }

        // containers validation
        if (this.tracks.Count != cmpObj.tracks.Count) return false;
        // Routes are compared pairwise in order, using their own Equals.
        for (int el = 0; el < this.tracks.Count; el++)
            if (!object.Equals(this.tracks[el], cmpObj.tracks[el])) return false;

        return true;
    }

    //add object to container
    public void AddTrack(Track track)
    {
        this.tracks.Add(track);
    }

    //return container by reference
    public BindingList<Track> GetTracks()
    {
        // The live list is returned, so changes made through it change the project.
        return this.tracks;
    }

    //set indexes of sound files for every stop
    public void GenReportsIndexes()
    {
        foreach (Track track in this.tracks)
        {
            foreach (Stop stp in track.Stops)
            {
                // An index of -1 means no file; IndexOf also gives -1 when the name is not in
                // sndTrkFiles.
                if (stp.currStopTrack == null) stp.currStopIndex = -1;
                else stp.currStopIndex = this.sndTrkFiles.IndexOf(stp.currStopTrack);

                if (stp.nxtStopTrack == null) stp.nxtStopIndex = -1;
                else stp.nxtStopIndex = this.sndTrkFiles.IndexOf(stp.nxtStopTrack);
            }
        }
    }

    /// <summary>
    /// This is the reverse of GenReportsIndexes; an index at or past the end of sndTrkFiles clears
    /// the name.
    /// </summary>
    public void RegenReportsFiles()
    {
        foreach (Track track in this.tracks)
        {
            foreach (Stop stp in track.Stops)
            {
                //due track file index could be -1 to indicate no files here
                if (stp.currStopIndex < 0) stp.currStopTrack = null;
                //if index is valid then track file name must be set
                else if (stp.currStopIndex < this.sndTrkFiles.Count) 
                    stp.currStopTrack = this.sndTrkFiles[stp.currStopIndex];
                //otherwise indexed file was not fount, must cleanup string
                else stp.currStopTrack = null;

                if (stp.nxtStopIndex < 0) stp.nxtStopTrack = null;
                else if (stp.nxtStopIndex < this.sndTrkFiles.Count) 
                    stp.nxtStopTrack = this.sndTrkFiles[stp.nxtStopIndex];
                else stp.nxtStopTrack = null;
            }
        }
    }

    //copies all data to the target object
    protected virtual Project CopyTo(Project target)
    {
        // Routes are cloned, so editing the copy's routes leaves this project unchanged.
        foreach (Track track in this.tracks)
            target.tracks.Add(((Track)track.Clone()));
        target.doorPreventFile = this.doorPreventFile;
        // The sound file list is the same instance in both projects, so changing it changes both.
        target.sndTrkFiles = this.sndTrkFiles;
                
        return target;
    }
    //Object container, which holds current opened project data
    private BindingList<Track> tracks;
}
