namespace Core.Input
{
    public class Controller
    {
        public Controller(int id, string name)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// 1-based: the joystick's place in the engine's list plus one.
        /// </summary>
        public int Id { get; }
        public string Name { get; }
    }
}
