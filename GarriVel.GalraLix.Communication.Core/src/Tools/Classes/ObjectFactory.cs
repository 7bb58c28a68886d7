/*
 * Wires a ModelProviderWithBoardSupportClass to the caller's board-reading delegate and to a
 * parser from the core factory, which maps board codes to model names.
 */
namespace GarriVel.CommandCenter.Tools.Classes
{
    public static class ObjectFactory
    {
        public static ModelProviderWithBoardSupport NewModelProviderWithBoardSupportClass(BoardModelReader readModelFromBoard)
        {
            return new ModelProviderWithBoardSupportClass
                       {
                           ReadModelFromBoard = readModelFromBoard,
                           ModelParser = GarriVel.GalraLix.Communication.Core.ObjectFactory.NewModelParser()
                       };
        }
    }
}
