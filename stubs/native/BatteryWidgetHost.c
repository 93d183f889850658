/* Stand-in for the widget host program (BatteryWidgetHost.exe), which this repository does not
   hold: it ignores its arguments and stays running until it is killed. */
#include <unistd.h>

int main(void)
{
    for (;;)
        pause();
}
