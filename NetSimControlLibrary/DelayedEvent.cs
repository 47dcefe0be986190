namespace NetSimControlLibrary
{
    using System.IO;

    /// <summary>
    /// Class for delayed file system change events.
    /// </summary>
    public class DelayedEvent
    {
        /// <summary>
        /// Holds the argument or the data from file change event.
        /// </summary>
        private readonly FileSystemEventArgs _args;

        /// <summary>
        /// Initializes a new instance of the <see cref="DelayedEvent" /> class.
        /// </summary>
        /// <param name="args">Arguments of the file change event.</param>
        public DelayedEvent(FileSystemEventArgs args)
        {
            // imagine that we notify every 60 seconds, that means that we got a second notification max 59 seconds
            // after the first one. This flag is to detect it, and ignore such event.
            this.Delayed = false;
            this._args = args;
        }


        /// <summary>
        /// Gets the value of the argument passed during file change
        /// </summary>
        public FileSystemEventArgs Args
        {
            get { return this._args; }
        } 
        
        /// <summary>
        /// Gets or sets a value indicating whether the event had some delay
        /// from the watch service.
        /// </summary>
        public bool Delayed { get; set; }

        /// <summary>
        /// Check whether an object is same as this object or not.
        /// </summary>
        /// <param name="obj">Object to check</param>
        /// <returns>True if objects are equal, false otherwise.</returns>
        public virtual bool IsDuplicate(object obj)
        {
            // Anything that is not a DelayedEvent, null included, is never a duplicate.
            DelayedEvent delayed = obj as DelayedEvent;

            if (delayed == null)
            {
                return false;
            }

            // RenamedEventArgs derives from FileSystemEventArgs, so a rename cast holds the same
            // object as its args. Other changes leave the Renamed ones null.
            FileSystemEventArgs fsArgs = this._args;
            RenamedEventArgs rnArgs = this._args as RenamedEventArgs;
            FileSystemEventArgs fsArgs2 = delayed._args;
            RenamedEventArgs rnArgs2 = delayed._args as RenamedEventArgs;
                        
            // && binds tighter than ||, so there are two separate matches. The first needs the
            // same change type, path and name, and for renames also the same old path and name; a
            // rename never matches a non-rename. The second counts this Created and the other
            // Changed on the same path as a duplicate. The test is one-way:
            // created.IsDuplicate(changed) is true but changed.IsDuplicate(created) is false.
            return fsArgs != null 
                && fsArgs2 != null 
                && fsArgs.ChangeType == fsArgs2.ChangeType
                && fsArgs.FullPath == fsArgs2.FullPath 
                && fsArgs.Name == fsArgs2.Name 
                && ((rnArgs == null && rnArgs2 == null)
                   || (rnArgs != null && rnArgs2 != null 
                                      && rnArgs.OldFullPath == rnArgs2.OldFullPath
                                      && rnArgs.OldName == rnArgs2.OldName))
                   || (fsArgs != null 
                    && fsArgs2 != null 
                    && fsArgs.ChangeType == WatcherChangeTypes.Created 
                    && fsArgs2.ChangeType == WatcherChangeTypes.Changed 
                    && fsArgs.FullPath == fsArgs2.FullPath 
                    && fsArgs.Name == fsArgs2.Name);
        }
    }
}
