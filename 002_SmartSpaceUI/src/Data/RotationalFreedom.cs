/*
 * Rotation freedom options, stored as integers 0 to 6 in declared order.
 */
namespace SmartSpaceUI.Data
{
    public enum RotationalFreedom
	{
		Fixed, //0
		RotateFreely, //1
		FixZDirection, //2
		FixXYDirections, //3
		FixBottomPlane, //4
		FixBottomPlaneAndXY, //5
		FixRotation, //6
	}
}
